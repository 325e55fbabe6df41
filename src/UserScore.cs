namespace BirdCage
{
	public class UserScore
	{
		public string userID;
		public string facebookID;
		public string key;
		public int value;
		public string metadata;
		public string timestamp;

		/// <summary>
		/// Built from one element of the "data" array in a scores response.
		/// </summary>
		public UserScore(JNode node)
		{
			userID = node.GetValue("user_id");
			facebookID = node.GetValue("fb_id");
			key = node.GetValue("key");
			int.TryParse(node.GetValue("value"), out value);
			metadata = node.GetValue("metadata");
			timestamp = node.GetValue("timestamp");
		}
	}
}
