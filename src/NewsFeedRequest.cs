/*
 * Builds news feed parameters, sending game_id and language as arrays and leaving out either list
 * when it is null or empty.
 */
using System.Collections.Generic;
using BirdCage;
using System.Linq;

/// <summary>
/// News feed request.
/// </summary>
public class NewsFeedRequest : BirdCageWebRequest
{
	public List<string> GameIDs;
	public List<string> Languages;

	public NewsFeedRequest(List<string> gameIDs, List<string> lanugages)
	{
		GameIDs = gameIDs;
		Languages = lanugages;
	}

	public override JNode GenerateParameters()
	{
		JNode node = base.GenerateParameters();
		if(GameIDs != null && GameIDs.Count() > 0)
		{
			// Each id is wrapped in its own JNode, so ["a","b"] becomes a two-element array.
			node.AddField("game_id", GameIDs.ConvertAll(t => new JNode(t)));
		}
		if(Languages != null && Languages.Count() > 0)
		{
			node.AddField("language", Languages.ConvertAll(t => new JNode(t)));
		}
		return node;
	}
}
