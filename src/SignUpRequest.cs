/*
 * Builds the sign up parameters: the base request's fields plus user name, email, password and
 * newsletter, all added even when null.
 */
namespace BirdCage
{
	/// <summary>
	/// Sign up request.
	/// </summary>
	public class SignUpRequest : BirdCageWebRequest
	{
		public string UserName;
		public string Email;
		public string Password;
		public int Newsletter;

		public SignUpRequest(string userName, string email, string password, int newsletter)
		{
			UserName = userName;
			Email = email;
			Password = password;
			Newsletter = newsletter;
		}

		public override JNode GenerateParameters()
		{
			JNode node = base.GenerateParameters();
			node.AddField("user_name", UserName);
			node.AddField("email", Email);
			node.AddField("password", Password);
			// Newsletter goes as a JSON number, not a boolean.
			node.AddField("newsletter", Newsletter);
			return node;
		}
	}
}
