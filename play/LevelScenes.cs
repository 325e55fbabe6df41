using System.Collections.Generic;
using UnityEngine;

// The levels the map names, built in code: a shared part (camera rig, audio, the global settings, GameUI, train and
// worker prefabs, the game logic) and each level's own cells, track and pickups. Cell (x, y) is column x, row y; the
// train starts on cell (0, 0) heading up the rows, and a swipe lays the next piece beyond the end of the track.
public static partial class Scenes
{
	// What a level's layout hands to the shared part.
	class LevelPlan
	{
		public TrackPiece StartTrack;
		public List<Transform> PointsOfInterest = new List<Transform>();
		public Tutorial Tutorial;
		public List<GameLogic.AdvancedTutorial> AdvancedTutorials = new List<GameLogic.AdvancedTutorial>();
		public List<LetterCollectable> Letters = new List<LetterCollectable>();
		public string PuzzleWord;
		public string SecretLevel = string.Empty;
		public bool StartWithLumberjack;
		public int Wood = 50;
	}

	static Transform s_LevelRoot;

	static void BuildLevel(string name)
	{
		CameraLogic camera = LevelCamera();
		AudioManager();
		TrackArt();
		Fleet fleet = FleetPrefabs();
		GameLogicGlobalSettings settings = LevelSettingsPrefab(fleet);
		Treasure treasure = TreasurePrefab("TreasureCoins", Treasure.eType.COIN_PACK, 100, "You found a treasure of {0} coins!");

		// The level's objects come before the game logic, whose Awake places them.
		s_LevelRoot = Make("level").transform;
		LevelPlan plan = new LevelPlan();
		switch (name)
		{
			case "Level01": Level01(plan, treasure); break;
			case "Level02": Level02(plan); break;
			case "Level03_CAP": Level03Capital(plan); break;
			default: Secret01(plan, treasure); break;
		}
		foreach (Transform poi in plan.PointsOfInterest)
			camera.m_PointOfInterestList.Add(new CameraLogic.PointOfInterest(poi) { m_PauseDuration = 1, m_AnimToNextPOIDuration = 1.5f });

		GameObject go = Make("GameLogic");
		go.AddComponent<AudioSource>();
		go.AddComponent<Level>().m_StartTrack = plan.StartTrack;
		go.AddComponent<Track>().m_EndOfTrackColliderPrefab = EndOfTrackColliderPrefab();
		go.AddComponent<InputLogic>();
		WorkerAudioBank voices = go.AddComponent<WorkerAudioBank>();
		voices.m_SetList = new List<WorkerAudioBank.WorkerAudioSet>
		{
			new WorkerAudioBank.WorkerAudioSet { m_Type = TerrainPiece.TerrainType.Default, m_AudioClipList = new List<AudioClip> { Clip("worker_voice", 0.5f) } },
		};
		GameLogic gl = go.AddComponent<GameLogic>();
		gl.m_GlobalSettingsPrefab = settings;
		gl.m_StartupWoodStock = plan.Wood;
		gl.m_GameUIPrefab = GameUIPrefab(settings);
		gl.m_AudioBank = voices;
		gl.m_TrainCoinVacuumPrefab = fleet.CoinVacuum;
		gl.m_SuggestedChoiceList = new List<SuggestedChoice>
		{
			Suggestion(SuggestedChoice.eType.Worker, fleet.Lumberjack.gameObject),
			Suggestion(SuggestedChoice.eType.Train, fleet.Money.gameObject),
		};
		if (plan.StartWithLumberjack)
		{
			// The level that brings the lumberjack starts with it and the radio train, no chooser.
			gl.m_WorkerToUnlockOnLevelStartup = fleet.Lumberjack;
			gl.m_DebugWorkerSpecialistPrefab = fleet.Lumberjack;
			gl.m_DebugTrainPrefab = fleet.Radio;
		}
		gl.m_Tutorial = plan.Tutorial;
		gl.m_AdvancedTutorialList = plan.AdvancedTutorials;
		gl.m_PuzzleLetters = plan.Letters;
		if (plan.PuzzleWord != null)
			gl.m_PuzzleWordLocString = Loc(go, plan.PuzzleWord, plan.PuzzleWord);
		gl.m_HasTunnelToSecretLevel = plan.SecretLevel != string.Empty;
		gl.m_SecretLevelName = plan.SecretLevel;
		gl.m_TrackSet = TrackSetPrefab();
	}

	// The camera turns about the level's axis (the rows sit on a cylinder) and looks down on the end of the track.
	static CameraLogic LevelCamera()
	{
		GameObject rig = Make("CameraRig");
		CameraLogic cl = rig.AddComponent<CameraLogic>();
		cl.m_PointOfInterestList = new List<CameraLogic.PointOfInterest>();
		Camera cam = MainCamera(new Vector3(0, 140, 0), Quaternion.Euler(90, 0, 0));
		cam.transform.parent = rig.transform;
		cl.m_PivotTransform = cam.transform;
		return cl;
	}

	static TerrainPiece StartCell(LevelPlan plan)
	{
		TerrainPiece start = Cell(0, 0);
		plan.StartTrack = StartTrack(start);
		plan.PointsOfInterest.Add(start.transform);
		return start;
	}

	// Three passengers, a station reached through a turn, coins, wood, a treasure with a spy bird and the first tutorial;
	// the train coming into the station opens its gate, the station chimney smokes.
	// Swipes: up, up, up, right; the station's track joins the turn on (0, 4).
	static void Level01(LevelPlan plan, Treasure treasure)
	{
		TerrainPiece start = StartCell(plan);
		TerrainPiece c1 = Cell(0, 1), c2 = Cell(0, 2), c3 = Cell(0, 3);
		Cell(0, 4);
		TerrainPiece s1 = StationCell(1, 4), s2 = StationCell(2, 4);
		RightTrack(s1);
		RightTrack(s2);
		PassengerSlot(s1, new Vector3(0, 0.5f, 2.5f));
		EndCheckpoint(s2);
		PassengerAt(c1, 3);
		PassengerAt(c2, -3);
		PassengerAt(c3, 3);
		Pickup(c1, "Wood", Collectable.CollectableType.Wood, 5, new Vector3(0, 0.5f, 0));
		Pickup(start, "Coin", Collectable.CollectableType.Coin, 10, new Vector3(0, 0.5f, -2));
		Pickup(start, "Coin", Collectable.CollectableType.Coin, 10, new Vector3(0, 0.5f, 3));
		Pickup(c2, "Coin", Collectable.CollectableType.Coin, 10, new Vector3(0, 0.5f, 3));
		TreasureAndBird(c3, treasure);
		StationGate(s1);
		Chimney(s2);
		plan.PointsOfInterest.Add(s2.transform);
		plan.Tutorial = TutorialObject("Tutorial", "Swipe where the track should go: the workers build it, the train follows. Tap OK.", true);
	}

	// Forest only a lumberjack clears, a bridge the train's switch closes, and a tunnel to the secret level.
	// It starts at once (no chooser) and pans over the level until a first touch. Swipes: up (a tutorial follows, tap it
	// away), up (forest), up; the bridge joins once closed; up; the station joins. Or up, up, left, left: the tunnel.
	static void Level02(LevelPlan plan)
	{
		plan.StartWithLumberjack = true;
		plan.SecretLevel = SecretLevel;
		TerrainPiece start = StartCell(plan);
		Pickup(start, "Coin", Collectable.CollectableType.Coin, 10, new Vector3(0, 0.5f, -2));
		TerrainPiece c1 = Cell(0, 1), c3 = Cell(0, 3), c5 = Cell(0, 5);
		SpecialCell(0, 2, TerrainPiece.TerrainType.Forest);
		TerrainPiece water = Cell(0, 4, TerrainPiece.TerrainType.Water);
		TrackPiece bridge = Bridge(water);
		BridgeSwitch(c1, bridge);
		SecretTunnel(Cell(-1, 3));
		TerrainPiece s1 = StationCell(0, 6), s2 = StationCell(0, 7);
		UpTrack(s1);
		UpTrack(s2);
		PassengerSlot(s1, new Vector3(2.5f, 0.5f, 0));
		EndCheckpoint(s2);
		PassengerAt(c1, 3);
		PassengerAt(c3, 3);
		PassengerAt(c5, -3);
		plan.PointsOfInterest.Add(water.transform);
		plan.PointsOfInterest.Add(s2.transform);
		GameLogic.AdvancedTutorial forest = new GameLogic.AdvancedTutorial();
		forest.m_TerrainPiece = c1;
		forest.m_Tutorial = TutorialObject("ForestTutorial", "Only a lumberjack can lay track through the forest ahead.", false);
		plan.AdvancedTutorials.Add(forest);
	}

	// The capital: six passengers (six stars), a halfway station to drop the first three, a forest beside the line, and
	// wood for five pieces: the later ones cost coins. Swipes: up nine times.
	static void Level03Capital(LevelPlan plan)
	{
		plan.Wood = 10;
		StartCell(plan);
		for (int y = 1; y <= 8; y++)
		{
			TerrainPiece c = Cell(0, y);
			if (y != 4 && y != 8)
				PassengerAt(c, y % 2 == 0 ? -3 : 3);
			if (y == 4)
				PassengerSlot(c, new Vector3(-2.5f, 0.5f, 0));
			if (y == 2 || y == 6)
				Pickup(c, "Coin", Collectable.CollectableType.Coin, 10, new Vector3(0, 0.5f, 3));
		}
		SpecialCell(1, 2, TerrainPiece.TerrainType.Forest);
		TerrainPiece s1 = StationCell(0, 9), s2 = StationCell(0, 10);
		UpTrack(s1);
		UpTrack(s2);
		PassengerSlot(s1, new Vector3(2.5f, 0.5f, 0));
		EndCheckpoint(s2);
		plan.PointsOfInterest.Add(s2.transform);
	}

	// Reached through the tunnel of Level02: a puzzle level, the letters of the word lie on the line in order, the
	// treasure (the puzzle's reward) by its station.
	// Swipes: up four times.
	static void Secret01(LevelPlan plan, Treasure treasure)
	{
		plan.PuzzleWord = "RAIL";
		StartCell(plan);
		for (int y = 1; y <= 4; y++)
			plan.Letters.Add(Letter(Cell(0, y)));
		TerrainPiece s1 = StationCell(0, 5), s2 = StationCell(0, 6);
		TreasureAndBird(s1, treasure);
		UpTrack(s1);
		UpTrack(s2);
		EndCheckpoint(s2);
		plan.PointsOfInterest.Add(s2.transform);
	}
}
