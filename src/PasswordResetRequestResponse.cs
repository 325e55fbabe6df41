namespace BirdCage
{
	/// <summary>
	/// Password reset response.
	/// </summary>
	public class PasswordResetRequestResponse : UserResponse
	{
		public PasswordResetRequestResponse()
		{
		}
	}
}
