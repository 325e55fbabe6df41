namespace BirdCage
{
	/// <summary>
	/// Resend verification e-mail response.
	/// </summary>
	public class ResendVerificationEmailRequestResponse : UserResponse
	{
		public ResendVerificationEmailRequestResponse()
		{
		}
	}
}
