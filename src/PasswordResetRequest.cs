/*
 * Builds the password reset parameters: the base request's fields plus the email.
 */
namespace BirdCage
{
	/// <summary>
	/// Password reset request.
	/// </summary>
	public class PasswordResetRequest : BirdCageWebRequest
	{
		public string Email;

		public PasswordResetRequest(string email)
		{
			Email = email;
		}

		public override JNode GenerateParameters()
		{
			JNode node = base.GenerateParameters();
			// A null email is added as a JSON null.
			node.AddField("email", Email);
			return node;
		}
	}
}
