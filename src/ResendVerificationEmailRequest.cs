namespace BirdCage
{
	/// <summary>
	/// Request to send the account's verification e-mail again.
	/// </summary>
	public class ResendVerificationEmailRequest : BirdCageWebRequest
	{
		public string Email;

		public ResendVerificationEmailRequest(string email)
		{
			Email = email;
		}

		public override JNode GenerateParameters()
		{
			JNode node = base.GenerateParameters();
			node.AddField("email", Email);
			return node;
		}
	}
}
