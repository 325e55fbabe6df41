using System.Collections.Generic;
using UnityEngine;
using BirdCage;

/// <summary>
/// The game's reporting to the BirdCage backend. Each call sends its message at once and does not
/// wait for it. Calls made for the player (content, currency, scores, logs) first log this device
/// in (rapid login) while no credentials are held.
/// </summary>
public static class BirdcageManager
{
	/// <summary>
	/// A friend's score as the leaderboards and the map use it.
	/// </summary>
	public class FriendScoreInfos
	{
		public class LevelPlayed
		{
			public string key;
		}

		public string fbID;
		public int score;
		public LevelPlayed lastLevelPlayed;
	}

	public delegate void OnScoresRetrieved(List<FriendScoreInfos> scores);

	public static bool UseBirdcage()
	{
		return true;
	}

	/// <summary>
	/// Counts one more occurrence of the game-wide stat statName.
	/// </summary>
	public static void AddNewGameStats(string statName)
	{
		Send(BirdCageService.GameStat.PushGameStats(statName, -1), false);
	}

	public static void PushContent(string key, int value)
	{
		Send(BirdCageService.Content.PushContent(key, value), true);
	}

	public static void PushLog(string log, string tag)
	{
		Send(BirdCageService.Log.PushLog(log, tag), true);
	}

	public static void PushScore(int value, string key, string metadata)
	{
		Send(BirdCageService.Score.PushScore(value, key, metadata), true);
	}

	public static void PushCurrency(int value)
	{
		Send(BirdCageService.Currency.PushCurrency(value), true);
	}

	/// <summary>
	/// Hands callback the scores the server holds for the player's Facebook friends (every other
	/// player with a Facebook id), always, with an empty list when the server could not be asked.
	/// levelScore true: key is a level name and the scores are its coin scores (the key
	/// "&lt;level&gt;_COIN" the game pushes). False: key is a score key as pushed (e.g.
	/// GameApplication.KEY_MAX_PLAYED_LEVEL), and lastLevelPlayed.key is the friend's value as text,
	/// the number of the last level played, which the map matches against its level descriptions.
	/// </summary>
	public static void GetScoreForLevel(string key, OnScoresRetrieved callback, bool levelScore)
	{
		string scoreKey = GameApplication.GS_PREFIX + key + (levelScore ? "_COIN" : string.Empty);
		BirdCageMessage<GetScoresRequest, GetScoresResponse> req = BirdCageService.Score.GetScores(null, scoreKey, null, null, 0, 0, true);
		req.OnResponseRecieved += delegate(IWebMessage message, string error)
		{
			List<FriendScoreInfos> friends = new List<FriendScoreInfos>();
			if(req.Result == WebResult.SUCCESS)
			{
				foreach(UserScore s in req.Response.Scores)
				{
					// The callers add the player's own score themselves.
					if(string.IsNullOrEmpty(s.facebookID) || s.userID == BirdCageCredentials.UserID)
					{
						continue;
					}
					FriendScoreInfos info = new FriendScoreInfos();
					info.fbID = s.facebookID;
					info.score = s.value;
					info.lastLevelPlayed = new FriendScoreInfos.LevelPlayed();
					info.lastLevelPlayed.key = levelScore ? key : s.value.ToString();
					friends.Add(info);
				}
			}
			callback(friends);
		};
		Send(req, true);
	}

	static void Send(IWebMessage message, bool asPlayer)
	{
		message.OnResponseRecieved += delegate(IWebMessage m, string error)
		{
			if(m.Result != WebResult.SUCCESS)
			{
				Debug.LogWarning("BirdCage: " + m.Result + " - " + error);
			}
		};
		if(!asPlayer || !string.IsNullOrEmpty(BirdCageCredentials.Token))
		{
			message.Execute();
			return;
		}
		BirdCageMessage<LoginRequest, LoginRequestResponse> login = BirdCageService.User.RapidLogin(SystemInfo.deviceName + "@" + SystemInfo.deviceModel, null);
		login.OnResponseRecieved += delegate(IWebMessage m, string error)
		{
			if(login.Result == WebResult.SUCCESS)
			{
				BirdCageCredentials.UserID = login.Response.User.UserID;
				BirdCageCredentials.Token = login.Response.User.UserGameSessionToken;
			}
			// Sent even when the login failed, so its own handlers still hear of the failure.
			message.Execute();
		};
		login.Execute();
	}
}
