/*
 * Reads the game id, user id, progress and timestamp of one progress entry as strings from a
 * response node.
 */
using BirdCage;

public class UserProgress
{
	public string GameID;
	public string UserID;
	public string Progress;
	public string Timestamp;
	public UserProgress(JNode node)
	{
		GameID = node.GetValue("game_id");
		Progress = node.GetValue("progress");
		Timestamp = node.GetValue("timestamp");
		UserID = node.GetValue("user_id");
	}
}
