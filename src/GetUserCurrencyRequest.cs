namespace BirdCage
{
	/// <summary>
	/// Get currency request: the base credentials name the user.
	/// </summary>
	public class GetUserCurrencyRequest : BirdCageWebRequest
	{
		public GetUserCurrencyRequest()
		{
		}
	}
}
