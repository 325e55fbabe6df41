/*
 * Drives the start screens through the play host: the splash's timed hand-off to home, signing in
 * to Play Games from the home menu, and the music setting surviving a restart through a saved
 * prefs file.
 */
using System.IO;
using Prime31;
using UnityEngine;
using Xunit;

// The start as a player meets it: splash, home screen and its settings, the world map.
public class StartTests : PlayTests
{
	[Fact]
	public void SplashGoesToTheHomeScreen()
	{
		PlayHost host = Begin(Scenes.Splash);
		Assert.Equal(Scenes.Splash, Application.loadedLevelName);
		// Half a second past the splash's own time, so the switch to home has happened.
		host.Wait(Scenes.SplashSeconds + 0.5f);
		Assert.Equal(Scenes.Home, Application.loadedLevelName);
		Assert.Contains("Play", host.Look());
	}

	[Fact]
	public void ANewPlayerSignsInToPlayGamesFromItsMenu()
	{
		PlayHost host = Begin(Scenes.Home);
		host.Wait(1);
		host.Tap("PlayGames");
		Assert.Contains("Sign in", host.Look());
		host.Tap("SignInOut");
		Assert.Contains("Sign out", host.Look());
		Assert.True(PlayGameServices.isSignedIn());
	}

	[Fact]
	public void MusicToggleIsKeptAfterARestart()
	{
		string prefs = Path.GetTempFileName();
		try
		{
			PlayHost host = Begin(Scenes.Home);
			EngineHost.PlayerPrefsPath = prefs;
			host.Wait(1);
			Assert.True(host.Tap("Settings"));
			Assert.Contains("Music: on", host.Look());
			Assert.True(host.Tap("Music"));
			Assert.Contains("Music: off", host.Look());
			PlayerPrefs.Save();

			// A second Begin stands for the restart; pointed at the same file, it reads the saved
			// toggle back.
			host = Begin(Scenes.Home);
			EngineHost.PlayerPrefsPath = prefs;
			host.Wait(1);
			host.Tap("Settings");
			Assert.Contains("Music: off", host.Look());
		}
		finally
		{
			// Runs even when an assert fails, so no later test finds this prefs file.
			EngineHost.PlayerPrefsPath = null;
			File.Delete(prefs);
		}
	}
}
