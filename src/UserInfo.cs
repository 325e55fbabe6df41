namespace BirdCage
{
	/// <summary>
	/// A user: as the server describes one, or as named in a score query (only one id set).
	/// </summary>
	public class UserInfo
	{
		public string UserID;
		public string UserName;
		public string Email;
		public string FacebookID;
		public string UserGameSessionToken;

		public UserInfo()
		{
		}

		public UserInfo(JNode node)
		{
			UserID = node.GetValue("user_id");
			UserName = node.GetValue("user_name");
			Email = node.GetValue("email");
			FacebookID = node.GetValue("fb_id");
			UserGameSessionToken = node.GetValue("user_game_session_token");
		}
	}
}
