namespace BirdCage
{
	/// <summary>
	/// Logout response: the user, now without a token.
	/// </summary>
	public class LogoutRequestResponse : UserResponse
	{
		public LogoutRequestResponse()
		{
		}
	}
}
