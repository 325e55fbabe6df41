/*
 * Parses a log fetch reply. Once the base Load accepts it, each child of data becomes a UserLog
 * built from log_string, time and user_game, appended to Logs in the order received.
 */
using System.Collections.Generic;
using BirdCage;

public class UserLog
{
	public string Log;
	public string Timestamp;
	public string GameID;

	public UserLog(JNode node)
	{
		Log = node.GetValue("log_string");
		Timestamp = node.GetValue("time");
		GameID = node.GetValue("user_game");
	}
}

/// <summary>
/// Get log response.
/// </summary>
public class GetLogResponse : BirdCageWebResponse
{
	public List<UserLog> Logs = new List<UserLog>();
	public GetLogResponse()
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
			Logs.Add (new UserLog(node));
		}
		return true;
	}
}
