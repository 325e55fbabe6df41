using System;
using System.IO;
using Prime31;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The world map on the saved progress, its level panel, the capital's unlock, scrolling and the way home;
// the coin store popup of a level's pre-level chooser.
public class MapTests : PlayTests
{
	// A player who has launched the game before, with the given progress set through the game's own setters.
	static new PlayHost Begin(string scene, System.Action progress = null)
	{
		PlayHost host = PlayTests.Begin(scene, () =>
		{
			PlayerPrefs.SetInt("FIRST_TIME_PLAYING", 0);
			if (progress != null)
				progress();
		});
		host.Wait(0.6f);
		return host;
	}

	static void Stars(string level, int stars)
	{
		GameApplication.SetStarCountOnLevel(level, stars);
		GameApplication.StarCount += stars;
	}

	[Fact]
	public void FirstLaunchLoadsTheFirstLevel()
	{
		PlayTests.Begin(Scenes.Map);
		Assert.Equal("Level01", Application.loadedLevelName);
		Assert.Equal(0, PlayerPrefs.GetInt("FIRST_TIME_PLAYING", 1));
	}

	[Fact]
	public void IconsFollowTheSavedProgress()
	{
		PlayHost host = Begin(Scenes.Map, () =>
		{
			Stars("Level01", 3);
			Stars("Level02", 1);
			Stars("Level03_CAP", 5);
			GameApplication.SetTreasureCollected("Level01");
			GameApplication.SetSecretLevelFound(Scenes.SecretLevel);
		});
		host.Swipe("up");
		string look = host.Look();
		Assert.Contains("Level01: city_1_left, stars ***, treasure", look);
		Assert.Contains("Level02: city_1_left, stars *oo", look);
		Assert.Contains("Level03_CAP: capital_left, stars *****o", look);
		Assert.Contains("Secret01: secret, stars ---", look);

		// Without the secret found and short of the capital's stars: both stay locked, the capital shows what it needs.
		host = Begin(Scenes.Map, () => { Stars("Level01", 2); Stars("Level02", 1); });
		look = host.Look();
		Assert.Contains("Level03_CAP: locked_city", look);
		Assert.Contains("Secret01: locked_secret", look);
		Assert.Equal("4", GameObject.Find("LockStar(Clone)").GetComponentInChildren<TextMesh>().text);
	}

	[Fact]
	public void ALevelTappedShowsItsScoresThenLoadsOnASecondTap()
	{
		PlayHost host = Begin(Scenes.Map, () => { Stars("Level01", 2); PlayerPrefs.SetInt("Level01_COIN", 25); });
		Assert.True(host.Tap("Level01"));
		PreLevelUI panel = (PreLevelUI)Object.FindObjectOfType(typeof(PreLevelUI));
		Assert.Equal("1", panel.m_LevelIdText.text);
		Assert.Equal(new[] { "30", "25", "20" }, new[] { panel.m_GoldText.text, panel.m_SilverText.text, panel.m_BronzeText.text });

		host.Wait(0.5f);
		host.Tap("Level01");
		Assert.Contains("Tip: swipe ahead of the train to lay track.", host.Look());
		host.Wait(6);
		Assert.Equal("Level01", Application.loadedLevelName);
	}

	[Fact]
	public void LoggedInToFacebookAFriendsScoreOnTheServerReachesTheLevelPanel()
	{
		Scenes.StartBackend();
		try
		{
			PlayHost host = Begin(Scenes.Map, () =>
			{
				Stars("Level01", 2);
				PlayerPrefs.SetInt("Level01_COIN", 25);
				// A friend's coin score on the level, pushed from the friend's device; its picture already cached.
				var login = BirdCage.BirdCageService.User.RapidLogin("friend-device", "100000000000003");
				login.Execute();
				PlayHost.Frame();
				BirdCage.BirdCageCredentials.UserID = login.Response.User.UserID;
				BirdCage.BirdCageCredentials.Token = login.Response.User.UserGameSessionToken;
				BirdCage.BirdCageService.Score.PushScore(28, "Level01_COIN", null).Execute();
				PlayHost.Frame();
				BirdCage.BirdCageCredentials.UserID = BirdCage.BirdCageCredentials.Token = null;
				GameApplication.AddFacebookPic("100000000000003", new Texture2D(1, 1));
				FB.Login();
			});
			host.Tap("Level01");
			host.Wait(0.1f);
			PreLevelUI panel = (PreLevelUI)Object.FindObjectOfType(typeof(PreLevelUI));
			Assert.Equal(new[] { "30", "28", "25" }, new[] { panel.m_GoldText.text, panel.m_SilverText.text, panel.m_BronzeText.text });
		}
		finally
		{
			BirdCageServer.Server.Stop();
			BirdCage.BirdCageService.BirdCageURL = null;
		}
	}

	[Fact]
	public void TheCapitalStaysLockedWhenTheStoreIsNotPaid()
	{
		PlayHost host = Begin(Scenes.Map, () => { Stars("Level01", 2); Stars("Level02", 1); });
		host.Swipe("down");
		host.Tap("Level03_CAP");
		Assert.Contains("Unlock this capital now instead of collecting 4 stars?", host.Look());
		host.Tap("Yes");
		Assert.DoesNotContain("Unlock this capital", host.Look());
		Assert.Contains("Level03_CAP: locked_city", host.Look());
		Assert.Equal(3, GameApplication.StarCount);
		// Escape answers No as well, once, and the player stays on the map.
		for (int i = 0; i < 2; i++)
		{
			host.Tap("Level03_CAP");
			host.Command("key Escape", new System.Text.StringBuilder());
			Assert.DoesNotContain("Unlock this capital", host.Look());
			Assert.Equal(Scenes.Map, Application.loadedLevelName);
		}

		// Paid: the missing star is given, the section and the capital are bought and the map shows it open.
		IAP.TestPaidProducts.Add("capital_1_unlock");
		try
		{
			host.Tap("Level03_CAP");
			host.Tap("Yes");
			host.Wait(0.6f);
			host.Swipe("down");
			Assert.Contains("Level03_CAP: capital_left, stars ------", host.Look());
			Assert.Equal(4, GameApplication.StarCount);
			Assert.True(GameApplication.HasThisGameSectionBeenUnlocked("capital_1_unlock"));
			Assert.True(GameApplication.HasLevelBeenPurchased("Level03_CAP"));
		}
		finally
		{
			IAP.TestPaidProducts.Clear();
		}
	}

	[Fact]
	public void WinningWithoutTheStarsForTheNextLevelShowsTheLockedMessageOnce()
	{
		// The map is seen with Level02 not played yet, so its next level is the capital.
		PlayHost host = Begin(Scenes.Map, () => Stars("Level01", 2));
		GameApplication.LoadAndStoreCurrentLevel("Level02");
		Stars("Level02", 1);
		// What the results screen's Continue does once the level is won.
		GameApplication.LoadNextLevel();
		host.Wait(0.2f);
		Assert.Equal(Scenes.Map, Application.loadedLevelName);
		Assert.Contains("You need 4 stars to play level 3", host.Look());
		host.Tap("Level01");
		Assert.DoesNotContain("You need", host.Look());

		GameApplication.LoadCurrentWorldMap();
		host.Wait(0.2f);
		Assert.DoesNotContain("You need", host.Look());

		// Closed by a touch, its 5 seconds then find it gone; left to its 5 seconds, a touch then finds it gone: no error.
		TextWriter errors = Console.Error;
		StringWriter log = new StringWriter();
		try
		{
			Console.SetError(log);
			EngineHost.LogEnabled = true;
			for (int i = 0; i < 2; i++)
			{
				PlayerPrefs.SetInt("ShowPopupMapScreenLockedLevelMsg", 1);
				GameApplication.LoadCurrentWorldMap();
				host.Wait(0.2f);
				Assert.Contains("You need", host.Look());
				if (i == 0)
					host.Tap("Level01");
				host.Wait(5.5f);
				Assert.DoesNotContain("You need", host.Look());
				host.Tap("Level02");
			}
			Assert.DoesNotContain("Exception", log.ToString());
		}
		finally
		{
			EngineHost.LogEnabled = false;
			Console.SetError(errors);
		}
	}

	[Fact]
	public void SwipesScrollTheMapAndBackOrEscapeGoHome()
	{
		PlayHost host = Begin(Scenes.Map);
		float y = Camera.main.transform.position.y;
		host.Swipe("down");
		Assert.True(Camera.main.transform.position.y > y + 1);
		host.Swipe("up");
		Assert.Equal(y, Camera.main.transform.position.y, 2);

		host.Tap("Back");
		Assert.Equal(Scenes.Home, Application.loadedLevelName);
		host = Begin(Scenes.Map);
		EngineHost.PressKey(KeyCode.Escape);
		host.Wait(0.2f);
		Assert.Equal(Scenes.Home, Application.loadedLevelName);
	}

	[Fact]
	public void CoinPacksArePricedByTheStoreAndAddCoinsOnlyWhenPaid()
	{
		GameApplication.AddIapProduct(new IAPProduct { productId = "coins_2000", price = "1.99", currencyCode = "EUR" });
		PlayHost host = Begin("Level01");
		host.Tap("TutoOK");
		host.Tap("SuggestionTutorialPage1");
		host.Tap("SuggestionTutorialPage2");
		host.Wait(0.5f);
		Assert.True(host.Tap("BuyCoins"));
		Assert.Contains("EUR1.99", host.Look());
		host.Tap("Pack2");
		host.Tap("Yes");
		Assert.DoesNotContain("EUR1.99", host.Look());
		Assert.Equal(0, GameApplication.CoinScore);

		IAP.TestPaidProducts.Add("coins_2000");
		try
		{
			host.Tap("BuyCoins");
			host.Tap("Pack2");
			host.Tap("Yes");
			Assert.Equal(2000, GameApplication.CoinScore);
		}
		finally
		{
			IAP.TestPaidProducts.Clear();
		}
	}
}
