namespace BirdCage
{
	/// <summary>
	/// Logout request: the base credentials name the session to end.
	/// </summary>
	public class LogoutRequest : BirdCageWebRequest
	{
		public LogoutRequest()
		{
		}
	}
}
