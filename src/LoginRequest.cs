namespace BirdCage
{
	/// <summary>
	/// Login request, for both the password login and the rapid (device) login.
	/// </summary>
	public class LoginRequest : BirdCageWebRequest
	{
		public string UserName;
		public string Password;
		public string Email;
		public string FacebookID;
		public string DeviceID;

		public LoginRequest(string userName, string password, string email, string facebookID, string deviceID)
		{
			UserName = userName;
			Password = password;
			Email = email;
			FacebookID = facebookID;
			DeviceID = deviceID;
		}

		public override JNode GenerateParameters()
		{
			JNode node = base.GenerateParameters();
			// Only the fields given are sent.
			if(UserName != null)
			{
				node.AddField("user_name", UserName);
			}
			if(Password != null)
			{
				node.AddField("password", Password);
			}
			if(Email != null)
			{
				node.AddField("email", Email);
			}
			if(FacebookID != null)
			{
				node.AddField("fb_id", FacebookID);
			}
			if(DeviceID != null)
			{
				node.AddField("device_id", DeviceID);
			}
			return node;
		}
	}
}
