/*
 * Builds query parameters for a log fetch, adding user_game and Tag only when the game id or tag
 * is non-null, so both can be omitted.
 */
using BirdCage;

/// <summary>
/// Get log request.
/// </summary>
public class GetLogRequest : BirdCageWebRequest
{
	public string GameID;
	public string Tag;

	public GetLogRequest(string gameID, string tag)
	{
		GameID = gameID;
		Tag = tag;
	}

	public override JNode GenerateParameters()
	{
		JNode node = base.GenerateParameters();
		if(GameID != null)
		{
			node.AddField("user_game", GameID);
		}
		if(Tag != null)
		{
			node.AddField("Tag", Tag);
		}
		return node;
	}
}
