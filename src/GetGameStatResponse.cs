/*
 * After the base Load succeeds, each child of the reply's data node becomes a GameStat in
 * GameStats; otherwise false is returned.
 */
using System.Collections.Generic;
using BirdCage;

/// <summary>
/// Get game stat response.
/// </summary>
public class GetGameStatResponse : BirdCageWebResponse
{
	public List<GameStat> GameStats = new List<GameStat>();
	public GetGameStatResponse()
	{
	}

	public override bool Load(JNode res)
	{
		if(!base.Load(res))
		{
			return false;
		}
		foreach(JNode node in res.GetChildrenOf("data"))
		{
			GameStats.Add(new GameStat(node));
		}
		return true;
	}
}
