using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Playing a level from its start through the play host: the pre-level chooser and its packs, laying track with the
// workers, wood and coins, specialists and the extra worker, the train's speed, pickups, crash and end station.
public class LevelPlayTests : PlayTests
{
	static GameLogic Logic()
	{
		return (GameLogic)Object.FindObjectOfType(typeof(GameLogic));
	}

	static Train TheTrain()
	{
		return (Train)Object.FindObjectOfType(typeof(Train));
	}

	static string Hud(string name)
	{
		return GameObject.Find(name).GetComponent<GUIText>().text;
	}

	// From the chooser with what it offers first; the camera settles on the start before swipes lay track.
	static GameLogic Play(PlayHost host)
	{
		host.Tap("PlayButton");
		host.Wait(2);
		return Logic();
	}

	[Fact]
	public void ASuggestedWorkerIsHiredWithCoinsAndStartsTheLevel()
	{
		PlayHost host = Begin("Level01", () => { GameApplication.SetWorkerUnlocked("Lumberjack"); GameApplication.CoinScore = 300; });
		ToChooser(host);
		Assert.True(host.Tap("Suggestion1Add"));
		host.Tap("Pack1");
		host.Tap("Yes");
		Assert.Equal(200, GameApplication.CoinScore);
		Assert.Equal(3, GameApplication.GetWorkerCount("Lumberjack"));

		// The purchase selects the suggestion; Play starts with it and uses one.
		host.Tap("PlayButton");
		GameLogic gl = Logic();
		Assert.Equal(Worker.WorkerType.Lumberjack, gl.GetWorkerTeam().GetSpecialist().m_WorkerType);
		Assert.Equal(Train.TrainType.Default, gl.GetTrainType());
		Assert.Equal(2, GameApplication.GetWorkerCount("Lumberjack"));
	}

	[Fact]
	public void TheCarouselsOfferTheUnlockedTrainsAndWorkersAndPlayWithNoneLeftOpensItsPack()
	{
		PlayHost host = Begin("Level01", () =>
		{
			GameApplication.SetTrainUnlocked("Money");
			GameApplication.SetWorkerUnlocked("Lumberjack");
			GameApplication.SetWorkerCount("Lumberjack", 1);
			GameApplication.CoinScore = 300;
		});
		ToChooser(host);
		host.Tap("AllOptions");
		Assert.Contains("Steam", host.Look());
		for (int i = 0; i < 3; i++)
		{
			host.Swipe("right");
			host.Wait(0.6f);
		}
		Assert.Contains("Money x0", host.Look());
		host.Swipe("left");
		host.Wait(0.6f);
		Assert.Contains("Lumberjack x1", host.Look());

		host.Tap("PlayButton");
		Assert.Contains("Buy trains with coins", host.Look());
		host.Tap("Pack2");
		host.Tap("Yes");
		Assert.Contains("Money x10", host.Look());
		Assert.Equal(50, GameApplication.CoinScore);

		host.Tap("PlayButton");
		Assert.Equal(Train.TrainType.Money, Logic().GetTrainType());
		Assert.Equal(Worker.WorkerType.Lumberjack, Logic().GetWorkerTeam().GetSpecialist().m_WorkerType);
		Assert.Equal(9, GameApplication.GetTrainCount("Money"));
		Assert.Equal(0, GameApplication.GetWorkerCount("Lumberjack"));
		Assert.True(GameApplication.GetLevelStartedFromCarousselScreen());
	}

	[Fact]
	public void ASwipePreviewsAPieceInItsDirectionAndTheReleaseLaysItForTheWorkersToBuild()
	{
		PlayHost host = Begin("Level01");
		ToChooser(host);
		GameLogic gl = Play(host);
		int pieces = Object.FindObjectsOfType(typeof(TrackPiece)).Length;

		// Dragged right, then up: one piece previewed at a time, in the drag's direction; nothing is spent yet.
		Vector2 from = new Vector2(Screen.width / 2f, Screen.height / 2f);
		EngineHost.TouchDown(from);
		PlayHost.Frame();
		EngineHost.TouchMove(from + Vector2.right * 200);
		host.Wait(0.1f);
		Assert.Equal(pieces + 1, Object.FindObjectsOfType(typeof(TrackPiece)).Length);
		Assert.NotNull(GameObject.Find("Track_BR(Clone)"));
		// Back where it began, the drag is too short: the preview goes, piece and all.
		EngineHost.TouchMove(from);
		host.Wait(0.1f);
		Assert.Null(GameObject.Find("Track_BR(Clone)"));
		EngineHost.TouchMove(from + Vector2.up * 200);
		host.Wait(0.1f);
		Assert.Null(GameObject.Find("Track_BR(Clone)"));
		Assert.NotNull(GameObject.Find("Track_V(Clone)"));
		Assert.Equal(1, gl.GetTrackLength());
		Assert.Equal("50", Hud("Wood"));

		// The release lays it: wood is spent and the workers build it; the wood on that cell comes in.
		EngineHost.TouchUp();
		PlayHost.Frame();
		TrackPiece laid = gl.GetTrack().GetLastTrackPiece();
		Assert.Equal(2, gl.GetTrackLength());
		Assert.Equal(TrackPiece.CurrentDirection.Up, laid.GetDirection());
		Assert.Equal("48", Hud("Wood"));
		Assert.False(laid.IsBuildDone());
		host.Wait(1.5f);
		Assert.True(laid.IsBuildDone());
		Assert.Equal("53", Hud("Wood"));
		Assert.True(int.Parse(Hud("Timer")) < 30);

		// A drag already under way when input stops is not read when input comes back: it lays nothing.
		InputLogic input = (InputLogic)Object.FindObjectOfType(typeof(InputLogic));
		EngineHost.TouchDown(from);
		PlayHost.Frame();
		input.StopUpdate();
		EngineHost.TouchMove(from + Vector2.up * 200);
		PlayHost.Frame();
		input.AllowUpdate();
		host.Wait(0.1f);
		EngineHost.TouchUp();
		PlayHost.Frame();
		Assert.Equal(2, gl.GetTrackLength());

		// A switch over the laid piece and the start, with the train on the start, is refused and leaves the track as it was.
		Track track = gl.GetTrack();
		TrackSwitcher switcher = new GameObject("switcher").AddComponent<TrackSwitcher>();
		laid.transform.parent = switcher.transform;
		track.GetPiece(0).transform.parent = switcher.transform;
		track.GetPiece(0).CurrentlyUsedByTrain = true;
		Assert.False(switcher.Switch(gl, false));
		Assert.Equal(2, gl.GetTrackLength());

		// Taking off the built piece leaves the start as the last valid piece.
		Assert.Same(laid, gl.GetLastValidTrackPiece());
		track.RemoveTrackPiece(laid);
		Assert.Same(track.GetPiece(0), gl.GetLastValidTrackPiece());
	}

	[Fact]
	public void OutOfWoodAPieceCostsCoinsAndTheWoodCounterBlinks()
	{
		PlayHost host = Begin("Level03_CAP");
		ToChooser(host);
		Play(host);
		for (int i = 0; i < 5; i++)
		{
			host.Swipe("up");
			host.Wait(1);
		}
		Assert.Equal("0", Hud("Wood"));
		host.Wait(2);
		Assert.Equal("10", Hud("Coins"));

		host.Swipe("up");
		Assert.Equal("8", Hud("Coins"));
		GUIText wood = GameObject.Find("Wood").GetComponent<GUIText>();
		bool hidden = false, shown = false;
		for (int i = 0; i < 12; i++)
		{
			PlayHost.Frame();
			hidden |= !wood.enabled;
			shown |= wood.enabled;
		}
		Assert.True(hidden && shown);
		Assert.Equal("0", wood.text);
	}

	[Fact]
	public void ForestNeedsALumberjackAndTheExtraWorkerIconHiresOne()
	{
		PlayHost host = Begin("Level03_CAP", () => { GameApplication.SetWorkerUnlocked("Lumberjack"); GameApplication.SetWorkerCount("Lumberjack", 1); });
		ToChooser(host);
		GameLogic gl = Play(host);
		host.Swipe("up");
		host.Wait(1.5f);
		host.Swipe("right");
		host.Wait(1.5f);
		// The end of the track faces the forest: the worker cannot clear it, the swipe lays nothing.
		host.Swipe("up");
		Assert.Equal(3, gl.GetTrackLength());
		Assert.Equal("6", Hud("Wood"));

		Assert.True(host.Tap("ExtraWorkerIcon"));
		host.Wait(1);
		// The tap that opened the worker chooser ends on the workers' half: their carousel turns one step.
		Assert.Contains("Lumberjack", host.Look());
		host.Tap("PlayButton");
		Assert.Equal(Worker.WorkerType.Lumberjack, gl.GetWorkerTeam().GetSpecialist().m_WorkerType);
		Assert.DoesNotContain("ExtraWorkerIcon", host.Look());

		host.Swipe("right");
		Assert.Equal(4, gl.GetTrackLength());
		Assert.Equal("4", Hud("Wood"));
		// Cleared, the forest gives its wood.
		host.Wait(3);
		Assert.Equal("9", Hud("Wood"));
	}

	[Fact]
	public void TheTrainTakesThePassengersAndPickupsAlongTheTrackToTheEndStation()
	{
		PlayHost host = Begin("Level01");
		ToChooser(host);
		Play(host);
		foreach (string way in new[] { "up", "up", "up", "right" })
		{
			host.Swipe(way);
			host.Wait(1);
		}
		Assert.Equal("20", Hud("Coins"));
		host.Wait(25);
		GameLogic gl = Logic();
		Assert.False(gl.InGame());
		Assert.Equal(3, gl.GetPassengerCount());
		Assert.Null(GameObject.Find("spy_bird"));
		string look = host.Look();
		Assert.Contains("Perfect! Every passenger arrived!", look);
		Assert.Contains("You found a treasure of 100 coins!", look);
	}

	[Fact]
	public void TheTrainRunsFastWithTrackAheadSlowsAsItRunsOutAndCrashesAtItsEnd()
	{
		PlayHost host = Begin("Level01");
		ToChooser(host);
		GameLogic gl = Play(host);
		for (int i = 0; i < 3; i++)
		{
			host.Swipe("up");
			host.Wait(1.2f);
		}
		Train train = TheTrain();
		Assert.Equal(train.m_MaximumSpeed, train.GetCurrentSpeed());
		Assert.True(gl.GetAverageBuildSpeed() < train.m_MaximumSpeed);
		host.Wait(12);
		Assert.Equal(train.m_MinimumSpeed, train.GetCurrentSpeed());
		Assert.True(gl.InGame());

		host.Wait(10);
		Assert.False(gl.InGame());
		Assert.Contains("The train crashed!", host.Look());
	}

	[Fact]
	public void ACarStartsItsOffsetAlongThePathTurnedAsFarAsItWent()
	{
		// Waypoints at z 0, 3 and 7 facing ahead, the last turned right: 4 units in is 1 unit into the second segment.
		EngineHost.Reset();
		PathList path = new GameObject("path").AddComponent<PathList>();
		path.m_TransformList = new System.Collections.Generic.List<Transform>();
		foreach (float z in new[] { 0f, 3f, 7f })
		{
			Transform t = new GameObject("p").transform;
			t.position = new Vector3(0, 0, z);
			path.m_TransformList.Add(t);
		}
		path.m_TransformList[2].rotation = Quaternion.Euler(0, 90, 0);
		PathFollower2 car = new GameObject("car").AddComponent<PathFollower2>();
		car.InitPath(path, 4);
		Assert.True(new Vector3(0, 0, 4) == car.transform.position);
		Assert.InRange(car.transform.eulerAngles.y, 15f, 30f);
	}

	[Fact]
	public void TheSwitchClosesTheBridgeTheTunnelFindsTheSecretLevelWhoseLettersSpellTheWord()
	{
		PlayHost host = Begin("Level02");
		host.Wait(1);
		// The first touch stops the camera's tour.
		host.Tap("WoodIcon");
		TrackPiece bridge = GameObject.Find("bridge").GetComponent<TrackPiece>();
		Assert.False(bridge.m_TrackCanBeConnected);
		// Each piece is laid once the one before is built; the forest tutorial after the first is tapped away.
		host.Swipe("up");
		host.Wait(3);
		host.Tap("ForestTutorialText");
		foreach (string way in new[] { "up", "up", "left" })
		{
			host.Swipe(way);
			host.Wait(3);
		}
		host.Swipe("left");
		host.Wait(10);
		Assert.True(bridge.m_TrackCanBeConnected);
		Assert.Contains("You found a secret level!", host.Look());

		int coins = GameApplication.CoinScore;
		host.Start(Scenes.SecretLevel);
		host.Tap("PuzzleTutorialPage1");
		host.Tap("PuzzleTutorialPage2");
		host.Wait(0.6f);
		Play(host);
		for (int i = 0; i < 5; i++)
		{
			host.Swipe("up");
			host.Wait(1);
		}
		int wood = ((WoodStock)Object.FindObjectOfType(typeof(WoodStock))).GetCurrent();
		host.Wait(20);
		Assert.Contains("You spelled the word!", host.Look());
		// The wood left (two coins each) and the treasure by the station, the puzzle's reward, reach the wallet.
		host.Wait(5);
		Assert.Equal(coins + 2 * wood + 100, GameApplication.CoinScore);
		Assert.True(GameApplication.HasTreasureBeenCollected(Scenes.SecretLevel));
	}
}
