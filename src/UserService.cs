namespace BirdCage
{
	/// <summary>
	/// Service that handles "user" messages: accounts and sessions.
	/// </summary>
	public class UserService
	{
		public string URLBase;

		public UserService(string urlBase)
		{
			URLBase = urlBase;
		}

		/// <summary>
		/// Creates an account; the reply carries only the base status.
		/// </summary>
		public BirdCageMessage<SignUpRequest, BirdCageWebResponse> SignUp(string userName, string email, string password, int newsletter)
		{
			return new BirdCageMessage<SignUpRequest, BirdCageWebResponse>(
				new SignUpRequest(userName, email, password, newsletter),
				new BirdCageWebResponse(),
				URLBase + "signup",
				WebMethod.POST);
		}

		/// <summary>
		/// Logs in by user name (or e-mail when the name is null) and password. A Facebook id, when
		/// given, is linked to the account.
		/// </summary>
		public BirdCageMessage<LoginRequest, LoginRequestResponse> Login(string userName, string password, string email, string facebookID)
		{
			return new BirdCageMessage<LoginRequest, LoginRequestResponse>(
				new LoginRequest(userName, password, email, facebookID, null),
				new LoginRequestResponse(),
				URLBase + "login",
				WebMethod.POST);
		}

		/// <summary>
		/// Logs in by device id alone; the server makes the account on the device's first login.
		/// </summary>
		public BirdCageMessage<LoginRequest, LoginRequestResponse> RapidLogin(string deviceID, string facebookID)
		{
			return new BirdCageMessage<LoginRequest, LoginRequestResponse>(
				new LoginRequest(null, null, null, facebookID, deviceID),
				new LoginRequestResponse(),
				URLBase + "rapidlogin",
				WebMethod.POST);
		}

		/// <summary>
		/// Ends the session of the current credentials; the reply's user has no token.
		/// </summary>
		public BirdCageMessage<LogoutRequest, LogoutRequestResponse> Logout()
		{
			return new BirdCageMessage<LogoutRequest, LogoutRequestResponse>(
				new LogoutRequest(),
				new LogoutRequestResponse(),
				URLBase + "logout",
				WebMethod.POST);
		}

		public BirdCageMessage<PasswordResetRequest, PasswordResetRequestResponse> PasswordReset(string email)
		{
			return new BirdCageMessage<PasswordResetRequest, PasswordResetRequestResponse>(
				new PasswordResetRequest(email),
				new PasswordResetRequestResponse(),
				URLBase + "passwordreset",
				WebMethod.POST);
		}

		public BirdCageMessage<ResendVerificationEmailRequest, ResendVerificationEmailRequestResponse> ResendVerificationEmail(string email)
		{
			return new BirdCageMessage<ResendVerificationEmailRequest, ResendVerificationEmailRequestResponse>(
				new ResendVerificationEmailRequest(email),
				new ResendVerificationEmailRequestResponse(),
				URLBase + "resendverification",
				WebMethod.POST);
		}
	}
}
