/*
 * Holds the stat record read from a response node and the request bodies for fetching and setting
 * stats. Only SetGameStatRequest adds fields: the game id always, and the name and counter when
 * they are set.
 */
using BirdCage;

public class GameStat
{
	public string statID;
	public string gameID;
	public string statName;
	public string statDescription;
	public int statCounter;
	public GameStat(JNode node)
	{
		statID = node.GetValue("stat_id");
		gameID = node.GetValue("game_id");
		statName = node.GetValue("stat_name");
		statDescription = node.GetValue("stat_description");
		// TryParse sets statCounter to 0 when stat_counter is missing or not numeric.
		int.TryParse(node.GetValue("stat_counter"), out statCounter);
	}
}

/// <summary>
/// Get game stat request.
/// </summary>
public class GetGameStatRequest : BirdCageWebRequest
{
	public GetGameStatRequest()
	{
	}

	public override JNode GenerateParameters()
	{
		JNode node = base.GenerateParameters();
		return node;
	}
}
/// <summary>
/// Set game stat request.
/// </summary>
public class SetGameStatRequest : BirdCageWebRequest
{
	public string m_stat_name;
	public int m_stat_counter;

	public SetGameStatRequest(string stat_name, int stat_counter)
	{
		m_stat_name = stat_name;
		m_stat_counter = stat_counter;
	}

	public override JNode GenerateParameters()
	{
		JNode node = base.GenerateParameters();
		node.AddField("game_id", BirdCage.BirdCageService.GameID);
		if(m_stat_name != null)
		{
			node.AddField("stat_name", m_stat_name);
		}
		// A negative counter such as -1 is left out, while 0 is still sent.
		if(m_stat_counter >= 0)
		{
			node.AddField("stat_counter", m_stat_counter);
		}
		return node;
	}
}
