using System;
using System.IO;
using Prime31;
using UnityEngine;
using Xunit;

// Progress and achievements, the special passengers screen, localisation, the debug displays, and the reports to
// GameAnalytics and GameSparks.
public class ProgressTests : PlayTests
{
	// The game's own state without a scene: levels "load" as empty scenes.
	static void BeginRules(string level)
	{
		EngineHost.Reset();
		EngineHost.SceneBuilder = null;
		GameApplication.LoadAndStoreCurrentLevel(level);
	}

	[Fact]
	public void ProgressOnlyGrowsAndTiersReachPlayGamesOnlyWhenSignedIn()
	{
		BeginRules("Level01");
		// A level never scored reads -1, so a first result of 0 stars is kept; a worse result later is not.
		GameApplication.CurrentLevelStarCount = 0;
		Assert.Equal(0, GameApplication.GetStarCountOnLevel("Level01"));
		GameApplication.CurrentLevelStarCount = 3;
		GameApplication.CurrentLevelStarCount = 1;
		Assert.Equal(3, GameApplication.CurrentLevelStarCount);
		GameApplication.StarCount = 5;
		GameApplication.StarCount = 4;
		Assert.Equal(5, GameApplication.StarCount);
		Assert.Equal(10, GameApplication.RewindCount);

		// Signed out: the first tier is flagged here only, and Play Games never hears of it.
		GameApplication.MaxTreasureCollected = 1;
		Assert.Empty(PlayGameServices.UnlockedAchievements);
		PlayGameServices.authenticate();
		// One tier a new best: 60 treasures unlock the second tier now and the third only at the next best.
		GameApplication.MaxTreasureCollected = 60;
		GameApplication.MaxTreasureCollected = 60;
		Assert.Equal(new[] { "ACHIEVEMENT_ID_TREASURE_HUNTER_1" }, PlayGameServices.UnlockedAchievements);
		GameApplication.MaxTreasureCollected = 61;
		Assert.Equal(new[] { "ACHIEVEMENT_ID_TREASURE_HUNTER_1", "ACHIEVEMENT_ID_TREASURE_HUNTER_2" }, PlayGameServices.UnlockedAchievements);
	}

	[Fact]
	public void CollectedPassengersDanceAfterARestartAndBackLeadsHome()
	{
		string prefs = Path.GetTempFileName();
		try
		{
			BeginRules("Level01");
			EngineHost.PlayerPrefsPath = prefs;
			GameApplication.SetSpecialPassengerCollected(1, "The baker");
			PlayerPrefs.Save();

			PlayHost host = Begin(Scenes.SpecialPassengers, () => EngineHost.PlayerPrefsPath = prefs);
			string nl = Environment.NewLine;
			string look = host.Look();
			Assert.Contains("The mayor" + nl + "  standing, locked", look);
			Assert.Contains("The baker" + nl + "  dancing" + nl, look);
			Assert.Contains("The painter" + nl + "  standing, locked", look);

			host.Command("key Escape", new System.Text.StringBuilder());
			Assert.Equal(Scenes.Home, Application.loadedLevelName);
		}
		finally
		{
			EngineHost.PlayerPrefsPath = null;
			File.Delete(prefs);
		}
	}

	[Fact]
	public void TextsFollowTheSystemLanguage()
	{
		try
		{
			EngineHost.SystemLanguage = SystemLanguage.French;
			Assert.Contains("Passagers spéciaux", Begin(Scenes.SpecialPassengers).Look());
			// Any other language reads the first (English) text.
			EngineHost.SystemLanguage = SystemLanguage.German;
			Assert.Contains("Special passengers", Begin(Scenes.SpecialPassengers).Look());
		}
		finally
		{
			EngineHost.SystemLanguage = SystemLanguage.English;
		}
	}

	[Fact]
	public void BundleVersionShowsOnlyInDebugMode()
	{
		PlayHost host = Begin(Scenes.Home);
		Assert.Contains("Build v" + ggCurrentBundleVersion.version, host.Look());
		GameApplication.ToggleGameInDebugMode();
		host.Start(Scenes.Home);
		Assert.DoesNotContain("Build v", host.Look());
	}

	[Fact]
	public void ResultsGoToGameAnalyticsAndGameSparksHearsOfTheFacebookLogin()
	{
		BeginRules("LevelZ");
		GameApplication.SetGameStateOnCurrentLevel(GameApplication.GameState.Won, "Won", 120);
		GameApplication.SetGameStateOnCurrentLevel(GameApplication.GameState.Cancelled, "Cancelled", 0);
		Assert.Equal(new[] { "Progression:Complete:LevelZ:Won:Won:120", "Progression:Fail:LevelZ:Cancelled:Cancelled:0" }, GameAnalyticsSDK.GameAnalytics.Events);
		// Finishing the game is reported the first time only.
		GameApplication.AddMapScreenLevelGraphEntry(1, "LevelZ", "END_OF_GAME", 3, 2, 1, 0);
		GameApplication.LoadNextLevel();
		GameApplication.LoadNextLevel();
		Assert.Single(GameAnalyticsSDK.GameAnalytics.Events, "Progression:Complete:finished_world1");

		// A Facebook login from the settings is handed to GameSparks, whose stand-in answers with an error.
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		try
		{
			Console.SetOut(log);
			EngineHost.LogEnabled = true;
			PlayHost host = Begin(Scenes.Home);
			host.Wait(1);
			host.Tap("Settings");
			host.Tap("Facebook");
			Assert.Contains("Facebook: disconnect", host.Look());
			Assert.Contains("Something wrong when connecting GameSparks to FB", log.ToString());
			Assert.True(GameApplication.GetConnectedToFacebook());
			host.Tap("Facebook");
			Assert.Contains("Facebook: connect", host.Look());
			Assert.False(GameApplication.GetConnectedToFacebook());
		}
		finally
		{
			EngineHost.LogEnabled = false;
			Console.SetOut(console);
		}
	}
}
