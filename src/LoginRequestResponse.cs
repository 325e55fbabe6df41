namespace BirdCage
{
	/// <summary>
	/// Login response.
	/// </summary>
	public class LoginRequestResponse : UserResponse
	{
		public LoginRequestResponse()
		{
		}
	}
}
