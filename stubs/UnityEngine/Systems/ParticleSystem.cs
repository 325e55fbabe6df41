// Stand-in for the game engine's ParticleSystem (UnityEngine), for running the game's scripts without the engine; it emits nothing.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public float duration = 5f;

		public void Stop() { }
	}
}
