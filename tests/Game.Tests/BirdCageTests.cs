using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using BirdCage;
using UnityEngine;
using Xunit;

// The BirdCage client and the game's reporting through BirdcageManager, against the stand-in server.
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

	[Fact]
	public void User_SignUpLoginAndLogout()
	{
		Begin();
		Assert.Equal(WebResult.SUCCESS, Send(BirdCageService.User.SignUp("Player123", "test123@mail.example", "12345", 1)).Result);
		Assert.Equal(409, Send(BirdCageService.User.SignUp("Player123", "other@mail.example", "x", 1)).Response.m_resultCode);
		Assert.Equal(401, Send(BirdCageService.User.Login("Player123", "wrong", null, null)).Response.m_resultCode);

		var login = Send(BirdCageService.User.Login("Player123", "12345", null, null));
		Assert.Equal(WebResult.SUCCESS, login.Result);
		Assert.False(string.IsNullOrEmpty(login.Response.User.UserGameSessionToken));
		BirdCageCredentials.UserID = login.Response.User.UserID;
		BirdCageCredentials.Token = login.Response.User.UserGameSessionToken;

		Assert.Equal(login.Response.User.UserID, Send(BirdCageService.User.PasswordReset("test123@mail.example")).Response.User.UserID);
		Assert.Equal(WebResult.SUCCESS, Send(BirdCageService.User.ResendVerificationEmail("test123@mail.example")).Result);
		Assert.Equal(404, Send(BirdCageService.User.PasswordReset("nobody@mail.example")).Response.m_resultCode);

		var logout = Send(BirdCageService.User.Logout());
		Assert.Equal(WebResult.SUCCESS, logout.Result);
		Assert.Null(logout.Response.User.UserGameSessionToken);
		// The old token no longer opens the account.
		Assert.Equal(401, Send(BirdCageService.Content.GetContent()).Response.m_resultCode);
	}

	[Fact]
	public void Content_PushGetAndDelete()
	{
		Begin();
		Assert.Equal(WebResult.FAIL_REQUEST_REJECTED, Send(BirdCageService.Content.PushContent("This is Added Content", 2)).Result);
		RapidLogin("device-1", null);
		Send(BirdCageService.Content.PushContent("This is Added Content", 2));
		Send(BirdCageService.Content.PushContent("This is Added Content", 5));

		Content content = Send(BirdCageService.Content.GetContent()).Response.Contents.Single();
		Assert.Equal("This is Added Content", content.content);
		Assert.Equal(5, content.value);

		Assert.Equal(WebResult.SUCCESS, Send(BirdCageService.Content.DeleteContent(content.contentID)).Result);
		Assert.Empty(Send(BirdCageService.Content.GetContent()).Response.Contents);
		Assert.Equal(404, Send(BirdCageService.Content.DeleteContent(content.contentID)).Response.m_resultCode);
	}

	[Fact]
	public void Currency_PushAndGet()
	{
		Begin();
		RapidLogin("device-1", null);
		Assert.Equal(WebResult.SUCCESS, Send(BirdCageService.Currency.PushCurrency(20003)).Result);
		Currency currency = Send(BirdCageService.Currency.GetCurrency()).Response.Currencies.Single();
		Assert.Equal(20003, currency.value);
		Assert.Equal("test_game", currency.gameID);
	}

	[Fact]
	public void Scores_OfListedUsersHighestFirst()
	{
		Begin();
		RapidLogin("device-1", "100000000000001");
		Send(BirdCageService.Score.PushScore(6, "L1", null));
		RapidLogin("device-2", "100000000000002");
		Send(BirdCageService.Score.PushScore(9, "L1", null));
		RapidLogin("device-3", "100000000000003");
		Send(BirdCageService.Score.PushScore(20, "L1", null));

		List<UserInfo> list = BirdCageService.CompileUserList(null, new List<string> { "100000000000001", "100000000000002" }, null);
		var req = Send(BirdCageService.Score.GetScores(list, null, null, null, 0, 0, true));
		Assert.Equal(WebResult.SUCCESS, req.Result);
		Assert.Equal(new[] { 9, 6 }, req.Response.Scores.Select(s => s.value));
		Assert.Equal("100000000000002", req.Response.Scores[0].facebookID);
	}

	[Fact]
	public void GameStats_PushCountsAndGet()
	{
		Begin();
		Send(BirdCageService.GameStat.PushGameStats("Rats", 3));
		Send(BirdCageService.GameStat.PushGameStats("Rats", -1));
		GameStat stat = Send(BirdCageService.GameStat.GetGameStats()).Response.GameStats.Single();
		Assert.Equal("Rats", stat.statName);
		Assert.Equal(4, stat.statCounter);

		BirdCageService.GameID = null;
		Assert.Equal(400, Send(BirdCageService.GameStat.PushGameStats("Rats", 1)).Response.m_resultCode);
	}

	[Fact]
	public void News_ByLanguage()
	{
		Begin();
		var req = Send(BirdCageService.News.GetNews(string.Empty, "en"));
		Assert.Equal(WebResult.SUCCESS, req.Result);
		Assert.NotEmpty(req.Response.News);
		Assert.All(req.Response.News, n => Assert.Equal("en", n.language));
	}

	[Fact]
	public void Progress_PushAndGet()
	{
		Begin();
		RapidLogin("device-1", null);
		Assert.Equal(404, Send(BirdCageService.Progress.GetProgress()).Response.m_resultCode);
		Send(BirdCageService.Progress.PushProgess("You have reached Level 999"));
		var req = Send(BirdCageService.Progress.GetProgress());
		Assert.Equal("You have reached Level 999", req.Response.Progress.Progress);
		Assert.Equal(BirdCageCredentials.UserID, req.Response.Progress.UserID);
	}

	[Fact]
	public void Logs_PushAndGetByTag()
	{
		Begin();
		RapidLogin("device-1", null);
		Send(BirdCageService.Log.PushLog("I have pushed a log", "Tester"));
		Send(BirdCageService.Log.PushLog("untagged", null));
		Assert.Equal(2, Send(BirdCageService.Log.GetLog(null, null)).Response.Logs.Count);
		UserLog log = Send(BirdCageService.Log.GetLog(null, "Tester")).Response.Logs.Single();
		Assert.Equal("I have pushed a log", log.Log);
		Assert.Equal("test_game", log.GameID);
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
