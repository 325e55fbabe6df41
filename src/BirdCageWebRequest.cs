namespace BirdCage
{
	/// <summary>
	/// Base of every request: the parameters each message carries, the game id and the signed-in
	/// user's credentials. Subclasses add their own fields to the node it returns.
	/// </summary>
	public class BirdCageWebRequest : IWebRequest
	{
		public BirdCageWebRequest()
		{
		}

		/// <summary>
		/// Credentials are read when the message is sent, so a login that ends before then is used.
		/// </summary>
		public virtual JNode GenerateParameters()
		{
			JNode node = new JNode();
			node.AddField("game_id", BirdCageService.GameID);
			node.AddField("user_id", BirdCageCredentials.UserID);
			node.AddField("token", BirdCageCredentials.Token);
			return node;
		}
	}
}
