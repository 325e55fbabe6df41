// Stand-in for the HOTween tweening library's EaseType (Holoville.HOTween); the library's member order, as fields store the number.
namespace Holoville.HOTween
{
	public enum EaseType
	{
		Linear,
		EaseInSine,
		EaseOutSine,
		EaseInOutSine,
		EaseInQuad,
		EaseOutQuad,
		EaseInOutQuad,
		EaseOutBounce,
	}
}
