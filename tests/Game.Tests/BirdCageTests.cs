using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using BirdCage;
using UnityEngine;
using Xunit;

// The backend panel (BCUITest), the BirdCage client's error answers and the game's reporting through BirdcageManager, against the stand-in server.
public class BirdCageTests : IDisposable
{
	static void Begin()
	{
		EngineHost.Reset();
		BirdCageService.BirdCageURL = BirdCageServer.Server.Start();
		BirdCageService.GameID = "test_game";
		BirdCageCredentials.UserID = null;
		BirdCageCredentials.Token = null;
	}

	public void Dispose()
	{
		BirdCageServer.Server.Stop();
		BirdCageService.BirdCageURL = null;
	}

	// Runs frames until done() holds, for at most 10 s of wall-clock time.
	static void RunUntil(Func<bool> done)
	{
		var clock = Stopwatch.StartNew();
		while (!done() && clock.Elapsed < TimeSpan.FromSeconds(10))
			EngineHost.RunFrame(0.02f);
		Assert.True(done(), "timed out");
	}

	// Sends the message as BCUITest does (handler first, then Execute) and waits for its reply.
	static T Send<T>(T message) where T : IWebMessage
	{
		bool answered = false;
		message.OnResponseRecieved += delegate (IWebMessage m, string error) { answered = true; };
		message.Execute();
		RunUntil(() => answered);
		return message;
	}

	static void RapidLogin(string device, string facebookID)
	{
		var req = Send(BirdCageService.User.RapidLogin(device, facebookID));
		Assert.Equal(WebResult.SUCCESS, req.Result);
		BirdCageCredentials.UserID = req.Response.User.UserID;
		BirdCageCredentials.Token = req.Response.User.UserGameSessionToken;
	}

	// The backend panel's buttons pressed in turn, as a player would in the BCUITest scene; each answer read from its log.
	[Fact]
	public void BackendPanel_EachButtonGetsItsAnswer()
	{
		Begin();
		Scenes.BackendUrl = BirdCageService.BirdCageURL;
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		try
		{
			Console.SetOut(log);
			EngineHost.LogEnabled = true;
			PlayHost host = new PlayHost();
			host.Start(Scenes.Backend);
			string[,] steps =
			{
				{ "Sign Up", "Successfully Signed up" },
				{ "Login", "Successfully Logged in: SUCCESS" },
				{ "Rapid Login", "Rapid Logged in: SUCCESS" },
				{ "Get Content", "Successfully Got Content" },
				{ "Push Content", "Successfully Pushed Content" },
				{ "Get Content", "This is Added Content" },
				// The panel deletes a fixed ID the server never gave.
				{ "Delete Content", "Failed to Delete Content: FAIL_REQUEST_REJECTED - 404" },
				{ "push currency", "Successfully Pushed Currency" },
				{ "get currency", "20003" },
				{ "push Score", "200 - score pushed" },
				{ "get Score", "Successfully Got Score" },
				{ "Push Progress", "200 - progress pushed" },
				{ "Get Progress", "You have reached Level 999" },
				{ "Push Logs", "200 - log pushed" },
				{ "Get Logs", "Successfully Got Logs: 1 Logs" },
				{ "Request News", "Successfully Got News" },
				{ "Password Reset", "Successfully Reset Password" },
				{ "Resend Email", "Successfully Sent Verification Email" },
				{ "Push Game Stats", "Successfully Pushed Game Ststs" },
				{ "Get Game Stats", "Rats" + Environment.NewLine + "3" },
				{ "Logout", "Successfully Logged out" },
				// The old token no longer opens the account.
				{ "Get Content", "Failed to Get Content: FAIL_REQUEST_REJECTED - 401" },
			};
			for (int i = 0; i < steps.GetLength(0); i++)
			{
				int from = log.GetStringBuilder().Length;
				Assert.True(host.Tap(steps[i, 0]), steps[i, 0]);
				Assert.Contains(steps[i, 1], log.ToString().Substring(from));
			}
		}
		finally
		{
			EngineHost.LogEnabled = false;
			Console.SetOut(console);
		}
	}

	// What the panel's run does not meet: an existing user, a wrong password, an unknown e-mail, no login, no progress yet.
	[Fact]
	public void ErrorAnswers()
	{
		Begin();
		Send(BirdCageService.User.SignUp("Player123", "test123@mail.example", "12345", 1));
		Assert.Equal(409, Send(BirdCageService.User.SignUp("Player123", "other@mail.example", "x", 1)).Response.m_resultCode);
		Assert.Equal(401, Send(BirdCageService.User.Login("Player123", "wrong", null, null)).Response.m_resultCode);
		Assert.Equal(404, Send(BirdCageService.User.PasswordReset("nobody@mail.example")).Response.m_resultCode);
		Assert.Equal(WebResult.FAIL_REQUEST_REJECTED, Send(BirdCageService.Content.PushContent("This is Added Content", 2)).Result);
		RapidLogin("device-1", null);
		Assert.Equal(404, Send(BirdCageService.Progress.GetProgress()).Response.m_resultCode);
	}

	[Fact]
	public void LevelResult_ReachesServerThroughBirdcageManager()
	{
		Begin();
		EngineHost.SceneBuilder = null;
		// A friend's coin score on the level, pushed from the friend's device.
		RapidLogin("friend-device", "100000000000002");
		Send(BirdCageService.Score.PushScore(30, "Level01_COIN", null));
		BirdCageCredentials.UserID = null;
		BirdCageCredentials.Token = null;

		GameApplication.LoadAndStoreCurrentLevel("Level01");
		GameApplication.SetGameStateOnCurrentLevel(GameApplication.GameState.Won, "test", 12);
		GameApplication.CurrentLevelCoinScore = 12;

		RunUntil(() =>
		{
			List<GameStat> stats = Send(BirdCageService.GameStat.GetGameStats()).Response.GameStats;
			return stats.Any(s => s.statName == "Level01_GameState_Won" && s.statCounter == 1)
				&& stats.Any(s => s.statName == "Level01_GameState_Played");
		});
		// The coin score went out under this device's own account.
		RunUntil(() => BirdCageCredentials.Token != null
			&& Send(BirdCageService.Score.GetScores(null, "Level01_COIN", null, null, 0, 0, true)).Response.Scores.Any(s => s.value == 12 && s.userID == BirdCageCredentials.UserID));

		List<BirdcageManager.FriendScoreInfos> friends = null;
		BirdcageManager.GetScoreForLevel("Level01", delegate (List<BirdcageManager.FriendScoreInfos> f) { friends = f; }, true);
		RunUntil(() => friends != null);
		var friend = Assert.Single(friends);
		Assert.Equal("100000000000002", friend.fbID);
		Assert.Equal(30, friend.score);
	}
}
