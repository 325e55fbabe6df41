/*
 * Each test starts a level through Begin and drives it with the host's taps, swipes and waits in
 * game time. It then checks what the screen's GUIText objects show, through Text, and what
 * GameApplication has stored for coins, stars, rewinds and best scores. The progress action given
 * to Level01 seeds coins, stars or rewinds before the level plays, and the results screen and
 * popups then work from those values.
 */
using Prime31;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// A level's end: the results screen (title, stars, the coin tally into the wallet, best score, rewards, its buttons),
// the rewind question with its pack store, and the pause popup, each played from the level's start.
public class LevelEndTests : PlayTests
{
	// Level01 past its tutorial and chooser, the train ready at the start; progress set first through the game's setters.
	static PlayHost Level01(System.Action progress = null)
	{
		PlayHost host = Begin("Level01", progress);
		ToChooser(host);
		host.Tap("PlayButton");
		return host;
	}

	static string Text(string name)
	{
		GameObject go = GameObject.Find(name);
		// A disabled GUIText counts as not shown, so null stands both for a missing object and for
		// a hidden label, and Assert.Null can test either.
		return go != null && go.GetComponent<GUIText>().enabled ? go.GetComponent<GUIText>().text : null;
	}

	static T Find<T>() where T : Object
	{
		return (T)Object.FindObjectOfType(typeof(T));
	}

	[Fact]
	public void AWinTalliesLevelCoinsWoodAndTimeLeftIntoTheWalletThenContinues()
	{
		PlayHost host = Level01(() =>
		{
			GameApplication.CoinScore = 40;
			GameApplication.SetStarCountOnLevel("Level01", 1);
			GameApplication.StarCount = 1;
		});
		foreach (string s in new[] { "up", "up", "up", "right" })
		{
			host.Swipe(s);
			host.Wait(1.5f);
		}
		// What the HUD holds on the last frame of play is what the tally converts: coins 1:1, wood and seconds 2:1.
		Score score = Find<Score>();
		WoodStock wood = Find<WoodStock>();
		Timer timer = Find<Timer>();
		int expected = 0;
		// Samples the HUD each frame until the results title appears, so expected keeps the last
		// frame of play; 900 frames bound the wait. Example: 30 coins, 5 wood and 20 s left give
		// 30 + 2·5 + 2·20 = 80.
		for (int i = 0; i < 900 && Text("ResultTitle") == null; i++)
		{
			expected = score.GetCurrentCoinAmount() + 2 * wood.GetCurrent() + 2 * timer.GetRemainingTime();
			PlayHost.Frame();
		}
		Assert.Equal("Perfect! Every passenger arrived!", Text("ResultTitle"));
		Assert.True(timer.GetRemainingTime() > 0);
		// Gives the tally twelve seconds of game time before its totals are read.
		host.Wait(12);

		Assert.Equal(expected.ToString(), Text("FinalScoreCoins"));
		Assert.Equal(40 + expected + 100, GameApplication.CoinScore); // the treasure's 100 coins come on top
		Assert.True(GameApplication.HasTreasureBeenCollected("Level01"));
		Assert.Equal(expected, GameApplication.GetBestScoreOnLevel("Level01"));
		Assert.Equal(expected.ToString(), Text("LeaderGoldScore"));
		Assert.Equal("30", Text("LeaderSilverScore"));
		// One star was seeded on the level and one in the total; a three-star win raises the total
		// by 3 − 1 = 2, to 3.
		Assert.Equal(3, GameApplication.GetStarCountOnLevel("Level01"));
		Assert.Equal(3, GameApplication.StarCount); // the earlier star is not counted twice
		Assert.Null(host.FindOnScreen("Share")); // never logged in to Facebook

		host.Tap("Continue");
		Assert.Contains("Tip: build ahead of the train, it never waits.", host.Look());
		host.Wait(5);
		Assert.Equal("Level02", Application.loadedLevelName);
	}

	[Fact]
	public void AfterSevenLevelsASpecialPassengerTakesTheTreasuresPlaceAndGrantsItsReward()
	{
		PlayHost host = Level01(() =>
		{
			// Eight played levels are recorded before the level loads, so on this run a special
			// passenger stands where the treasure would be.
			for (int i = 0; i < 8; i++)
				GameApplication.IncrPlayedLevelsCount();
		});
		foreach (string s in new[] { "up", "up", "up", "right" })
		{
			host.Swipe(s);
			host.Wait(1.5f);
		}
		host.Wait(35);
		Assert.Contains("The mayor gives you 200 coins!", host.Look());
		// No coins are seeded, so the wallet holds only this run's tally plus the mayor's 200.
		Assert.Equal(int.Parse(Text("FinalScoreCoins")) + 200, GameApplication.CoinScore);
		Assert.True(GameApplication.HasSpecialPassengerBeenCollected(0));

		// Reaching the station without it leaves it to come again.
		host = Level01(() =>
		{
			for (int i = 0; i < 8; i++)
				GameApplication.IncrPlayedLevelsCount();
		});
		Assert.Contains(Object.FindObjectsOfType(typeof(Passenger)), p => ((Passenger)p).GetIsASpecialPassenger());
		// The station is reached straight away, before the special passenger has been picked up.
		Find<GameLogic>().ReachedEndLevelStation();
		Assert.False(GameApplication.HasSpecialPassengerBeenCollected(0));
	}

	[Theory]
	[InlineData(0, "No passenger arrived...")]
	[InlineData(1, "You brought 1 of 3 passenger!")]
	public void TheTitleAndStarsFollowThePassengersBroughtIn(int passengers, string title)
	{
		PlayHost host = Level01();
		GameLogic gl = Find<GameLogic>();
		for (int i = 0; i < passengers; i++)
			gl.CollectPassenger(1, Find<Passenger>());
		gl.ReachedEndLevelStation();
		host.Wait(8);
		Assert.Equal(title, Text("ResultTitle"));
		// With no passenger the level stores −1 rather than 0, while the total StarCount stays 0.
		Assert.Equal(passengers == 0 ? -1 : passengers, GameApplication.GetStarCountOnLevel("Level01"));
		Assert.Equal(passengers, GameApplication.StarCount);
	}

	[Fact]
	public void LoggedInToFacebookASharePaysItsBonusOnce()
	{
		// Logging in before play is what puts the Share button and its +50 bonus on the results
		// screen.
		PlayHost host = Level01(() => FB.Login());
		GameLogic gl = Find<GameLogic>();
		gl.CollectPassenger(1, Find<Passenger>());
		gl.ReachedEndLevelStation();
		host.Wait(8);
		Assert.Equal("+50", Text("ShareBonusText"));
		int coins = GameApplication.CoinScore;
		host.Tap("Share");
		Assert.Equal(coins + 50, GameApplication.CoinScore);
		Assert.Null(Text("ShareBonusText"));
		// Tap returns false because the button is gone after the first share, so the wallet stays
		// at coins + 50.
		Assert.False(host.Tap("Share"));
		Assert.Equal(coins + 50, GameApplication.CoinScore);
	}

	[Fact]
	public void ACrashOffersNoContinueWithoutAnEarlierStarAndRestartsTheLevel()
	{
		PlayHost host = Level01();
		host.Swipe("up");
		// A single piece of track and 28 s of waiting run the train off the track's end.
		host.Wait(28);
		Assert.Equal("The train crashed!", Text("ResultTitle"));
		// Without an earlier star on the level no rewind is offered, and Continue leaves the crash
		// screen in place.
		Assert.Null(host.FindOnScreen("RewindIcon"));
		host.Tap("Continue");
		host.Wait(5);
		Assert.Equal("The train crashed!", Text("ResultTitle"));

		host.Tap("Restart");
		Assert.Contains("Swipe where the track should go", host.Look());
	}

	[Fact]
	public void TheCapitalGivesSixStarsAndItsContinueEndsTheGameOnTheMap()
	{
		PlayHost host = Begin("Level03_CAP");
		host.Tap("SuggestionTutorialPage1");
		host.Tap("SuggestionTutorialPage2");
		host.Wait(0.6f);
		host.Tap("PlayButton");
		for (int i = 0; i < 9; i++)
		{
			host.Swipe("up");
			host.Wait(1.5f);
		}
		host.Wait(30);
		Assert.Equal("Perfect! Every passenger arrived!", Text("ResultTitle"));
		Assert.NotNull(host.FindOnScreen("Star6"));
		Assert.Equal(6, GameApplication.GetStarCountOnLevel("Level03_CAP"));
		Assert.Equal(6, GameApplication.StarCount);

		host.Tap("Continue");
		host.Wait(5);
		Assert.Equal("Map", Application.loadedLevelName);
		// Finishing the capital stores FINISHED_WORLD1 = 1, read here with 0 as the default.
		Assert.Equal(1, PlayerPrefs.GetInt("FINISHED_WORLD1", 0));
	}

	static Track LayTwoPieces(PlayHost host)
	{
		host.Swipe("up");
		host.Wait(1.5f);
		host.Swipe("up");
		host.Wait(0.5f);
		// The Track is returned so that callers can count its pieces before and after a rewind.
		return Find<Track>();
	}

	[Fact]
	public void YesRewindsTheLastTrackAndAnUnpaidPackLeavesTheCount()
	{
		PlayHost host = Level01();
		Track track = LayTwoPieces(host);
		int pieces = track.GetCount();
		host.Tap("RewindIcon");
		Assert.Equal("10", Text("RewindsLeft"));
		// Yes spends one rewind and removes one piece: the count goes 10 → 9 and pieces → pieces −
		// 1.
		host.Tap("Yes");
		Assert.Equal(pieces - 1, track.GetCount());
		Assert.Equal(9, GameApplication.RewindCount);

		host.Wait(1);
		host.Tap("RewindIcon");
		Assert.Equal("9", Text("RewindsLeft"));
		host.Tap("AddRewinds");
		// Pack1 is not in IAP.TestPaidProducts here, so its purchase does not go through and both
		// the label and the stored count stay at 9.
		host.Tap("Pack1");
		host.Tap("Yes");
		Assert.Equal("9", Text("RewindsLeft"));
		Assert.Equal(9, GameApplication.RewindCount);
	}

	[Fact]
	public void WithNoRewindLeftYesStaysOffUntilAPaidPack()
	{
		PlayHost host = Level01(() => GameApplication.RewindCount = 0);
		Track track = LayTwoPieces(host);
		int pieces = track.GetCount();
		host.Tap("RewindIcon");
		Assert.Contains("No rewind left: tap + to get more.", host.Look());
		// Dismissing the notice leaves Yes with no effect while the count is 0.
		host.Tap("TutoOK");
		host.Tap("Yes");
		Assert.Equal(pieces, track.GetCount());
		Assert.Equal(0, GameApplication.RewindCount);

		// Once rewinds_10 counts as paid, the pack raises the count from 0 to 10, and the next Yes
		// spends one, leaving 9.
		IAP.TestPaidProducts.Add("rewinds_10");
		host.Tap("AddRewinds");
		host.Tap("Pack1");
		host.Tap("Yes");
		Assert.Equal("10", Text("RewindsLeft"));
		host.Tap("Yes");
		Assert.Equal(pieces - 1, track.GetCount());
		Assert.Equal(9, GameApplication.RewindCount);
	}

	[Fact]
	public void AnAppPauseOrEscapeOpensThePausePopupWhoseStopGoesToTheMap()
	{
		PlayHost host = Level01();
		host.Swipe("up");
		host.Wait(1);
		// The pause command sets Time.timeScale to 0 behind the popup, and Continue puts it back
		// to 1.
		host.Command("pause", new System.Text.StringBuilder());
		Assert.Contains("Paused", host.Look());
		Assert.Equal(0f, Time.timeScale);
		host.Tap("Continue");
		Assert.Equal(1f, Time.timeScale);
		Assert.DoesNotContain("Paused", host.Look());

		// The Escape key opens the same popup; its Stop shows the loading tip and then loads the
		// map.
		host.Command("key Escape", new System.Text.StringBuilder());
		Assert.Contains("Paused", host.Look());
		host.Tap("Stop");
		Assert.Contains("Tip: build ahead of the train, it never waits.", host.Look());
		host.Wait(5);
		Assert.Equal("Map", Application.loadedLevelName);
	}
}
