/*
 * Keeps the game's global state in static members and persists player progress through Unity
 * PlayerPrefs: scores, stars, rewinds, worker and train stock, purchases, settings, unlocked
 * sections and achievement flags. Scene changes go through the level-graph methods, which record
 * the current level name so that the per-level keys and analytics events can be built from it.
 * Most writers also report the new value to BirdcageManager and GameAnalytics, each only when its
 * manager's Use check passes. The "Max" properties only ever raise their stored value, and several
 * of them feed tiered achievement checks that record a local flag and then unlock on Play Game
 * Services when signed in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameSparks.Api.Requests;
using GameSparks.Api.Messages;
using GameSparks.Api.Responses;
using Prime31;
using GameSparks.Core;

public class GameApplication : MonoBehaviour
{
	/// <summary>
	/// Seconds a loading screen stays up, scaled between these bounds by the length of a string.
	/// </summary>
	public static float TimeWasterOnLoadingScreenMin     = 3.5f;
	public static float TimeWasterOnLoadingScreenMax     = 5.0f;
	public static int   TimeWasterOnLoadingScreenMinLength = 40; // when the string is this length TimeWasterOnLoadingScreen = TimeWasterOnLoadingScreenMin
	public static int   TimeWasterOnLoadingScreenMaxLength = 80; // when the string is this length TimeWasterOnLoadingScreen = TimeWasterOnLoadingScreenMax
	
	/// <summary>
	/// Maps a string length to a loading-screen time by linear interpolation; Mathf.Lerp clamps its
	/// fraction to 0..1, so lengths outside 40..80 give the bounds. Example: 60 gives
	/// (60-40)/(80-40)=0.5, so 3.5+0.5*1.5=4.25; 20 gives -0.5, clamped to 0, so 3.5. If the two
	/// length fields were set equal, the division would be by zero.
	/// </summary>
	public static float GetTimeWasterOnLoadingScreen(int i)
	{
		return (Mathf.Lerp (TimeWasterOnLoadingScreenMin, TimeWasterOnLoadingScreenMax, (float)(i-TimeWasterOnLoadingScreenMinLength)/(float)(TimeWasterOnLoadingScreenMaxLength - TimeWasterOnLoadingScreenMinLength)));
	}
	/// <summary>
	/// Name of the scene last stored by LoadAndStoreCurrentLevel; every per-level key and stat
	/// built from GetCurrentLevelName uses it, so it must be set before those are read or written.
	/// </summary>
	static string               s_CurrentLevelName;

	static string               s_HomeScreenName       = "02_HomeScreen";

	/// <summary>
	/// Scene loaded by LoadCurrentWorldMap; it keeps this default until
	/// LoadAndAssignCurrentWorldMap replaces it.
	/// </summary>
	static string               s_CurrentWorldMapName  = "Map";

	/// <summary>
	/// Rewinds a player has before KEY_REWIND_COUNT has ever been written.
	/// </summary>
	static int                  INITIAL_REWIND_COUNT   = 10;
	
	/// <summary>
	/// Prepended to every key and stat name sent to BirdcageManager; PlayerPrefs keys never carry
	/// it.
	/// </summary>
	public static string         GS_PREFIX                     = "";
	/// <summary>
	/// Per-level keys are the level name followed by a suffix, so level "L1" stores its coin score
	/// under "L1_COIN" and its stars under "L1_STAR".
	/// </summary>
	static string       KEY_CURRENT_LEVEL_COIN_SCORE           = "_COIN";
	static string       KEY_COIN_SCORE                         = "CURRENT_COIN_SCORE";
	static string       KEY_MAX_COIN_SCORE                     = "MAX_COIN_SCORE";
	public static string       KEY_MAX_PLAYED_LEVEL                   = "MAX_PLAYED_LEVEL";
	static string       KEY_STAR_COUNT                         = "MAX_STAR_COUNT";
	static string       KEY_STAR_COUNT_PURCHASED               = "STAR_COUNT_PURCHASED";
	static string       KEY_CURRENT_LEVEL_STAR_COUNT           = "_STAR";
	static string       KEY_REWIND_COUNT                       = "REWIND_COUNT";
	static string       HAS_A_WORKER_BEEN_UNLOCKED             = "HAS_A_WORKER_BEEN_UNLOCKED";
	/// <summary>
	/// Worker and train keys take a type string appended, giving one PlayerPrefs entry per type.
	/// </summary>
	static string       KEY_WORKER_COUNT                       = "WORKER_COUNT_";
	static string       KEY_WORKER_LOCKED                      = "WORKER_LOCKED_";
	static string       KEY_TRAIN_COUNT                        = "TRAIN_COUNT_";
	static string       KEY_TRAIN_LOCKED                       = "TRAIN_LOCKED_";
	/// <summary>
	/// Pack keys take the pack's choice string appended and hold how many times that pack was
	/// bought.
	/// </summary>
	static string       WORKER_PACK                            = "WORKER_PACK_";
	static string       TRAIN_PACK                             = "TRAIN_PACK_";
	static string       COINS_PACK                             = "COINS_PACK_";
	static string       REWINDS_PACK                           = "REWINDS_PACK_";
	static string       MUSIC_ENABLED                          = "MusicEnabled";
	static string       SFX_ENABLED                            = "SFXEnabled";
	static string       GAME_IN_DEBUG_MODE                     = "GameInDebugMode";

	/// <summary>
	/// Outcome of a play session; SetGameStateOnCurrentLevel sends its name to analytics.
	/// </summary>
	public enum GameState
	{
		Won,
		Lost,
		Played,
		Cancelled,
		Restarted,
		Stopped
	}

	/// <summary>
	/// One node of the map screen's level graph: the level's index, the level that follows it, the
	/// three score thresholds and the stars needed to enter it.
	/// </summary>
	public struct LevelInfo
	{
		public int    levelIndex;
		public string levelName, nextLevelName;
		public int    goldScore, silverScore, bronzeScore;
		public int    starCountNeeded;
		public LevelInfo(int li,string l, string n, int g, int s, int b, int scn)
		{
			levelIndex = li;
			levelName = l;
			nextLevelName = n;
			goldScore = g;
			silverScore = s;
			bronzeScore = b;
			starCountNeeded = scn;
		}
	}

	/// <summary>
	/// Level graph keyed by level name with LevelInfo values; filled by AddMapScreenLevelGraphEntry
	/// and read by LoadNextLevel and GetLevelScoreInfosOnLevel.
	/// </summary>
	static Hashtable    s_MapScreenLevelGraph                  = new Hashtable();
	static bool         s_MapScreenLevelGraphIsEmpty           = true;

	/// <summary>
	/// One row of a level's score list: a score, the picture shown next to it and an id string.
	/// </summary>
	public struct LevelScoreInfos
	{
		public int    bestScore;
		public Texture2D tex;
		public string facebookID;
		public LevelScoreInfos(int b, Texture2D t, string f) {bestScore = b; tex = t; facebookID = f;}
	}

	static List<string> s_LevelsThatCanOnlyBeLaunchedFromMapScreen = new List<string>();
	
	static string       PURCHASED_LEVEL                        = "_Purchased";

	static string       PlayedLevelsCount_KEY                  = "PlayedLevelsCount";
	static string       COLLECTED_SPECIAL_PASSENGER_KEY        = "COLLECTED_SPECIAL_PASSENGER_";

	static Texture2D    s_PlayerFBProfilePic                   = null;

	static string       LEVEL_STARTED_FROM_SUGGESTION_SCREEN   = "LevelStartedFromSuggestionScreen";
	static string       LEVEL_STARTED_FROM_CAROUSSEL_SCREEN    = "LevelStartedFromCarousselScreen";

	static string       LEVEL_STARTED_WITH_SUGGESTED_CHOICE_1  = "LevelStartedWithSuggestedChoice1";
	static string       LEVEL_STARTED_WITH_SUGGESTED_CHOICE_2  = "LevelStartedWithSuggestedChoice2";
	static string       LEVEL_STARTED_WITH_CAROUSSEL_CHOICE_WORKER  = "LevelStartedWithCarousselChoiceWorker";
	static string       LEVEL_STARTED_WITH_CAROUSSEL_CHOICE_TRAIN  = "LevelStartedWithCarousselChoiceTrain";

	/// <summary>
	/// In-app products keyed by productId; a second product with the same id replaces the first.
	/// </summary>
	static Hashtable s_IapProductsHashtable = new Hashtable();

	/// <summary>
	/// Session-only cache of downloaded Facebook pictures keyed by Facebook id; it is not
	/// persisted.
	/// </summary>
	static Hashtable s_FacebookPics = new Hashtable();

	public static string MAX_PASSENGER_COLLECTED = "MAX_PASSENGER_COLLECTED";
	public static string MAX_TREASURE_COLLECTED = "MAX_TREASURE_COLLECTED";
	public static string MAX_PUZZLE_SOLVED = "MAX_PUZZLE_SOLVED";
	public static string MAX_SPECIALISTS_USED = "MAX_SPECIALISTS_USED";
	public static string MAX_SPECIAL_TRAINS_USED = "MAX_SPECIAL_TRAINS_USED";

	#region Scenes
	public static string GetCurrentLevelName()
	{
		return (s_CurrentLevelName);
	}

	public static void LoadHomeScreen()
	{
		Application.LoadLevel(s_HomeScreenName);
	}
	
	/// <summary>
	/// Stores the map name first, so later LoadCurrentWorldMap calls return to this map.
	/// </summary>
	public static void LoadAndAssignCurrentWorldMap(string mapName)
	{
		s_CurrentWorldMapName = mapName;
		LoadCurrentWorldMap();
	}
	
	public static void LoadCurrentWorldMap()
	{
		Application.LoadLevel(s_CurrentWorldMapName);
	}

	/// <summary>
	/// Stores the name before loading, so stats and keys built later use this level.
	/// </summary>
	public static void LoadAndStoreCurrentLevel(string levelName)
	{
		s_CurrentLevelName = levelName;
		LoadCurrentLevel(true);
	}

	/// <summary>
	/// A level counts as a capitol city level when "_CAP" appears anywhere in its name; the match
	/// is case-sensitive.
	/// </summary>
	public static bool IsItCapitolCityLevel(string levelName)
	{
		return (levelName.Contains("_CAP"));
	}

	public static bool IsCurrentLevelACapitolCityLevel()
	{
		return (IsItCapitolCityLevel(GetCurrentLevelName()));
	}

   	/// <summary>
   	/// Reloads whatever level was last stored; the flag decides whether a Played stat is logged.
   	/// </summary>
   	public static void LoadCurrentLevel(bool logToBirdcage)
	{
		string levelName = GetCurrentLevelName ();
		LoadCurrentLevelNamed (levelName, logToBirdcage);
	}

	/// <summary>
	/// A Played game-state stat is logged only when asked and when BirdcageManager is in use.
	/// </summary>
	static void LoadCurrentLevelNamed(string levelName, bool logToBirdcage)
	{
		Application.LoadLevel(levelName);
		if(logToBirdcage && BirdcageManager.UseBirdcage())
		{
			BirdcageManager.AddNewGameStats(GS_PREFIX + levelName + "_GameState_" + GameApplication.GameState.Played.ToString());
		}
	}

	/// <summary>
	/// Logs the outcome once to each analytics back end that is enabled.
	/// </summary>
	public static void SetGameStateOnCurrentLevel(GameApplication.GameState GS, string context, int coinScore)
	{
		string levelName = GetCurrentLevelName ();
		if(BirdcageManager.UseBirdcage())
		{
			BirdcageManager.AddNewGameStats(GS_PREFIX + levelName + "_GameState_" + GS.ToString());
		}
		if(GameAnalyticsManager.UseGameAnalytics())
		{
			GameAnalyticsSDK.GAProgressionStatus GAS = GameAnalyticsSDK.GAProgressionStatus.Undefined;
			// Only Won maps to Complete; Lost, Played, Cancelled, Restarted and Stopped are all
			// sent as Fail.
			if(GS == GameApplication.GameState.Won)
				GAS = GameAnalyticsSDK.GAProgressionStatus.Complete;
			else
				GAS = GameAnalyticsSDK.GAProgressionStatus.Fail;
			GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GAS, levelName, GS.ToString(), context, coinScore);
		}
	}

	/// <summary>
	/// Leaves the current level and picks where to go from its graph entry: the world map for a
	/// blank next name, the world map plus first-time finish reporting for "END_OF_GAME", the world
	/// map with a locked-level popup when stars are short, and otherwise the next level. The
	/// current level must have a graph entry, because unboxing a missing entry into LevelInfo
	/// throws.
	/// </summary>
	public static void LoadNextLevel()
	{
		LevelInfo currentLevelInfo = (LevelInfo)s_MapScreenLevelGraph[s_CurrentLevelName];
		string nextLevelName = currentLevelInfo.nextLevelName;
		// An index of -1 leaves the highest played level untouched; any other index can only raise
		// it, because the MaxPlayedLevel setter ignores values that are not higher.
		if(currentLevelInfo.levelIndex != -1)
		{
			MaxPlayedLevel = currentLevelInfo.levelIndex;
		}
		if(nextLevelName == string.Empty)
		{
			LoadCurrentWorldMap();
		}
		else if(nextLevelName == "END_OF_GAME")
		{
			LoadCurrentWorldMap();
			int finished_world1 = PlayerPrefs.GetInt("FINISHED_WORLD1", 0);
			if(finished_world1 == 0) //only report for the fist time
			{
				// The finish stat, its content push, analytics event and achievement all happen at
				// most once, guarded by the FINISHED_WORLD1 flag saved at the end of this block.
				string gaLvlTxtInit = "finished_world1";
				if(BirdcageManager.UseBirdcage())
				{
					BirdcageManager.AddNewGameStats(GS_PREFIX + gaLvlTxtInit);
					BirdcageManager.PushContent(GS_PREFIX + gaLvlTxtInit, 1);
				}
				if(GameAnalyticsManager.UseGameAnalytics())
				{
					GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Complete, gaLvlTxtInit);
				}
				if(!HasAchievementBeenUnlocked("achievementFinish_game"))
				{
					UnlockAchievement("ACHIEVEMENT_ID_FINISH_GAME", "achievementFinish_game");
				}
				PlayerPrefs.SetInt("FINISHED_WORLD1", 1);
			}
		}
		else
		{
			// The next level must also be in the graph for the same unboxing reason.
			LevelInfo nextLevelInfo = (LevelInfo)s_MapScreenLevelGraph[nextLevelName];
			// Example: a level needing 30 stars while StarCount is 25 is refused; the three popup
			// values are saved for the map screen to read after it loads.
			if(nextLevelInfo.starCountNeeded > StarCount)
			{
				PlayerPrefs.SetInt( "ShowPopupMapScreenLockedLevelMsg", 1);
				PlayerPrefs.SetInt( "ShowPopupMapScreenLockedLevelMsg_starCount", nextLevelInfo.starCountNeeded);
				PlayerPrefs.SetString( "ShowPopupMapScreenLockedLevelMsg_levelName", nextLevelName);
				LoadCurrentWorldMap();
			}
			else
			{
				LoadAndStoreCurrentLevel(nextLevelName);
			}
		}
	}

	/// <summary>
	/// Marks the secret level as found before loading it, so the flag is set even if the level is
	/// never finished.
	/// </summary>
	public static void LoadSecretLevel(string levelName)
	{
		SetSecretLevelFound(levelName);
		LoadAndStoreCurrentLevel(levelName);
	}

	/// <summary>
	/// Level flags here are stored as 1 when set and read as false when the key has never been
	/// written.
	/// </summary>
	public static bool HasTreasureBeenCollected(string levelName)
	{
		return (PlayerPrefs.GetInt("TREASURE_COLLECTED_" + levelName, 0) == 1);
	}

	public static void SetTreasureCollected(string levelName)
	{
		PlayerPrefs.SetInt("TREASURE_COLLECTED_" + levelName, 1);
	}

	public static bool HasSecretLevelBeenFound(string levelName)
	{
		return (PlayerPrefs.GetInt("SECRETLEVEL_FOUND_" + levelName, 0) == 1);
	}

	public static void SetSecretLevelFound(string levelName)
	{
		PlayerPrefs.SetInt("SECRETLEVEL_FOUND_" + levelName, 1);
	}

	public static bool HasCurrentLevelBeenFinished()
	{
		return (PlayerPrefs.GetInt("LEVEL_FINISHED_"+s_CurrentLevelName, 0) == 1);
	}

	public static void SetCurrentLevelFinished()
	{
		PlayerPrefs.SetInt("LEVEL_FINISHED_"+s_CurrentLevelName, 1);
	}

	/// <summary>
	/// Records a session stat tagged with the bundle version, a device-model stat, and a device log
	/// entry.
	/// </summary>
	public static void AddGlobalGameSession()
	{
		if(BirdcageManager.UseBirdcage())
		{
			BirdcageManager.AddNewGameStats(GS_PREFIX + "_game_session_v" + ggCurrentBundleVersion.version);
			BirdcageManager.AddNewGameStats(GS_PREFIX + "_device_" + SystemInfo.deviceModel);
			BirdcageManager.PushLog(GS_PREFIX + SystemInfo.deviceName + "[@]" + SystemInfo.deviceModel, "Devices");
		}
	}

	/// <summary>
	/// The stat name is the current level name, an underscore and the given tag, sent to both back
	/// ends when enabled.
	/// </summary>
	public static void AddCurrentLevelStat(string stat)
	{
		string levelName = GetCurrentLevelName ();
		string statName = levelName + "_" + stat;
		if(BirdcageManager.UseBirdcage())
		{
			BirdcageManager.AddNewGameStats(GS_PREFIX + statName);
		}
		if(GameAnalyticsManager.UseGameAnalytics())
		{
			GameAnalyticsSDK.GameAnalytics.NewDesignEvent(statName);
		}
	}

	#endregion

	static string GetCurrentLevelCoinScoreKey()
	{
		return (GetCurrentLevelName() + KEY_CURRENT_LEVEL_COIN_SCORE);
	}

	/// <summary>
	/// Coin score for the current level; it reads 0 when never stored, while GetBestScoreOnLevel
	/// reads the same key with -1 as the default. The setter overwrites without comparing, so a
	/// lower score replaces a higher one.
	/// </summary>
	public static int CurrentLevelCoinScore
	{
		get { 
				return (PlayerPrefs.GetInt(GetCurrentLevelCoinScoreKey(), 0));
			}
		set { 
				PlayerPrefs.SetInt(GetCurrentLevelCoinScoreKey(), value);
				Debug.Log("in CurrentLevelCoinScore BirdcageManager.UseBirdcage()="+BirdcageManager.UseBirdcage());
				if(BirdcageManager.UseBirdcage())
				{
					Debug.Log("PushScore " + value + " for " +GetCurrentLevelCoinScoreKey());
					BirdcageManager.PushScore(value, GS_PREFIX + GetCurrentLevelCoinScoreKey(), string.Empty);
				}
			}
	}

	/// <summary>
	/// Reports collected coins as a GameAnalytics resource source tagged with the current level;
	/// unlike the other reporters this one has no UseGameAnalytics check.
	/// </summary>
	public static void LogHowManyCoinsWeHaveJustCollected(int howManyCoins)
	{
		GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Source, "coins", howManyCoins, "collected", GetCurrentLevelName());
	}

	/// <summary>
	/// Player's coin balance; any value is stored as given, and BirdcageManager receives the new
	/// total as currency.
	/// </summary>
	public static int CoinScore
	{
		get {
				return (PlayerPrefs.GetInt(KEY_COIN_SCORE, 0));
			}
		set { 
				PlayerPrefs.SetInt(KEY_COIN_SCORE, value);
				if(BirdcageManager.UseBirdcage())
				{
					BirdcageManager.PushCurrency(value);
				}
			}
	}

	/// <summary>
	/// Highest coin balance reached; only a higher value is stored, reported and checked for coin
	/// achievements.
	/// </summary>
	public static int MaxCoinScore
	{
		get {
				return (PlayerPrefs.GetInt(KEY_MAX_COIN_SCORE, 0));
			}
		set { 
				if(value <= MaxCoinScore)
					return; //only store a new max if it's a real one
				PlayerPrefs.SetInt(KEY_MAX_COIN_SCORE, value);
				if(BirdcageManager.UseBirdcage())
				{
					BirdcageManager.PushScore(value, GS_PREFIX + KEY_MAX_COIN_SCORE, string.Empty);
				}
				CheckMaxCoinScoreForAchievement(value);
		}
	}

	/// <summary>
	/// Highest level index reached, raised from LoadNextLevel; a higher value also drives the
	/// reach-level achievements.
	/// </summary>
	public static int MaxPlayedLevel
	{
		get {
			return (PlayerPrefs.GetInt(KEY_MAX_PLAYED_LEVEL, 0));
		}
		set { 
			if(value <= MaxPlayedLevel)
				return; //only store a new max if it's a real one
			PlayerPrefs.SetInt(KEY_MAX_PLAYED_LEVEL, value);
			if(BirdcageManager.UseBirdcage())
			{
				BirdcageManager.PushScore(value, GS_PREFIX + KEY_MAX_PLAYED_LEVEL, string.Empty);
			}
			CheckMaxPlayedLevelForAchievement(value);
		}
	}

	/// <summary>
	/// Total stars; like the other maxima it never goes down, so the star requirement in
	/// LoadNextLevel compares against the best total.
	/// </summary>
	public static int StarCount
	{
		get {
				return (PlayerPrefs.GetInt(KEY_STAR_COUNT, 0));
			}
		set { 
				if(value <= StarCount)
					return; //only store a new max if it's a real one
				PlayerPrefs.SetInt(KEY_STAR_COUNT, value);
				if(BirdcageManager.UseBirdcage())
				{
					BirdcageManager.PushScore(value, GS_PREFIX + KEY_STAR_COUNT, string.Empty);
				}
			}
	}

	/// <summary>
	/// Purchased stars, kept apart from earned stars and also only ever raised.
	/// </summary>
	public static int StarCountPurchased
	{
		get {
			return (PlayerPrefs.GetInt(KEY_STAR_COUNT_PURCHASED, 0));
		}
		set { 
			if(value <= StarCountPurchased)
				return; //only store a new max if it's a real one
			PlayerPrefs.SetInt(KEY_STAR_COUNT_PURCHASED, value);
			if(BirdcageManager.UseBirdcage())
			{
				BirdcageManager.PushScore(value, GS_PREFIX + KEY_STAR_COUNT_PURCHASED, string.Empty);
			}
		}
	}

	static string GetCurrentLevelStarCountKey()
	{
		return (GetCurrentLevelName() + KEY_CURRENT_LEVEL_STAR_COUNT);
	}

	/// <summary>
	/// Stars on the current level; it reads -1 for a level never scored, so a first result of 0
	/// stars is still stored because 0 is greater than -1.
	/// </summary>
	public static int CurrentLevelStarCount
	{
		get { 
				return (PlayerPrefs.GetInt(GetCurrentLevelStarCountKey(), -1));
			}
		set {
			if(value <= CurrentLevelStarCount)
				return; //only store a new max if it's a real one
			PlayerPrefs.SetInt(GetCurrentLevelStarCountKey(), value);

			if(BirdcageManager.UseBirdcage())
			{
				BirdcageManager.PushScore(value, GS_PREFIX + GetCurrentLevelStarCountKey(), string.Empty);
			}
		}
	}

	/// <summary>
	/// Reads and writes the same per-level star key as CurrentLevelStarCount, but for any named
	/// level; this setter stores without a maximum check.
	/// </summary>
	public static int GetStarCountOnLevel(string lvl)
	{
		return (PlayerPrefs.GetInt(lvl + KEY_CURRENT_LEVEL_STAR_COUNT, -1));
	}

	public static void SetStarCountOnLevel(string lvl, int sc)
	{
		PlayerPrefs.SetInt(lvl + KEY_CURRENT_LEVEL_STAR_COUNT, sc);
	}

	public static int GetBestScoreOnCurrentLevel()
	{
		return(GetBestScoreOnLevel(GetCurrentLevelName()));
	}

	/// <summary>
	/// Best coin score for any level, -1 when that level has never stored one.
	/// </summary>
	public static int GetBestScoreOnLevel(string lvl)
	{
		return(PlayerPrefs.GetInt(lvl + KEY_CURRENT_LEVEL_COIN_SCORE, -1));
	}



	/// <summary>
	/// The stored count can be written to any value, including negatives; it falls back to
	/// INITIAL_REWIND_COUNT only until the first write.
	/// </summary>
	public static int RewindCount
	{
		get {
				int storedCount = PlayerPrefs.GetInt(KEY_REWIND_COUNT, INITIAL_REWIND_COUNT);
				return storedCount; 
			}
		set { 
				PlayerPrefs.SetInt(KEY_REWIND_COUNT, value); 
				if(BirdcageManager.UseBirdcage())
				{
					BirdcageManager.PushContent(GS_PREFIX + KEY_REWIND_COUNT, value);
				}
			}
	}

	/// <summary>
	/// Stores the count for one worker type and pushes it as content when BirdcageManager is in
	/// use.
	/// </summary>
	public static void SetWorkerCount(string type, int count)
	{
		PlayerPrefs.SetInt(KEY_WORKER_COUNT + type, count);
		if(BirdcageManager.UseBirdcage())
		{
			BirdcageManager.PushContent(GS_PREFIX + KEY_WORKER_COUNT + type, count);
		}
	}

	public static int GetWorkerCount(string type)
	{
		return(PlayerPrefs.GetInt(KEY_WORKER_COUNT + type, 0));
	}

	/// <summary>
	/// Worker and train types read as locked until their unlock method writes 0.
	/// </summary>
	public static bool GetWorkerLocked(string type)
	{
		return(PlayerPrefs.GetInt(KEY_WORKER_LOCKED + type, 1) == 1);
	}

	/// <summary>
	/// Also sets a global flag so HasAWorkerBeenUnlocked turns true after the first unlock of any
	/// type.
	/// </summary>
	public static void SetWorkerUnlocked(string type)
	{
		PlayerPrefs.SetInt(KEY_WORKER_LOCKED + type, 0);
		PlayerPrefs.SetInt(HAS_A_WORKER_BEEN_UNLOCKED, 1);
	}

	public static bool HasAWorkerBeenUnlocked()
	{
		return(PlayerPrefs.GetInt(HAS_A_WORKER_BEEN_UNLOCKED, 0) == 1);
	}

	public static void SetTrainCount(string type, int count)
	{
		PlayerPrefs.SetInt(KEY_TRAIN_COUNT + type, count);
		if(BirdcageManager.UseBirdcage())
		{
			BirdcageManager.PushContent(GS_PREFIX + KEY_TRAIN_COUNT + type, count);
		}
	}

	public static int GetTrainCount(string type)
	{
		return(PlayerPrefs.GetInt(KEY_TRAIN_COUNT + type, 0));
	}

	public static bool GetTrainLocked(string type)
	{
		return(PlayerPrefs.GetInt(KEY_TRAIN_LOCKED + type, 1) == 1);
	}

	public static void SetTrainUnlocked(string type)
	{
		PlayerPrefs.SetInt(KEY_TRAIN_LOCKED + type, 0);
	}

	public static int GetPurchasedWorkerPack(string s)
	{
		return(PlayerPrefs.GetInt(WORKER_PACK + s, 0));
	}

	/// <summary>
	/// Increments the purchase count for one worker pack, reports the new count and two purchase
	/// stats (one global, one for the current level), then logs the coins spent as a sink.
	/// </summary>
	public static void AddPurchasedWorkerPack(string s, int howManyCoinsWeHaveSpent, string context)
	{
		// The new count is computed before anything is stored, so the pushed value matches what is
		// saved: a pack bought twice before stores and pushes 3.
		int howManyWorkerPack = GetPurchasedWorkerPack(s) + 1;
		if(BirdcageManager.UseBirdcage())
		{
			BirdcageManager.PushContent(GS_PREFIX + WORKER_PACK + s, howManyWorkerPack);
			BirdcageManager.AddNewGameStats(GS_PREFIX + "_Purchase_" + WORKER_PACK + s);
			BirdcageManager.AddNewGameStats(GS_PREFIX + GetCurrentLevelName () + "_Purchase_" + WORKER_PACK + s);
		}
		PlayerPrefs.SetInt(WORKER_PACK + s, howManyWorkerPack);
		if(GameAnalyticsManager.UseGameAnalytics())
		{
			GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Sink, "coins", howManyCoinsWeHaveSpent, "spentOnWorkers", WORKER_PACK + context + "_" + s);
		}
	}

	public static int GetPurchasedTrainPack(string s)
	{
		return(PlayerPrefs.GetInt(TRAIN_PACK + s, 0));
	}

	/// <summary>
	/// Same flow as AddPurchasedWorkerPack, using train pack keys and a train spending category.
	/// </summary>
	public static void AddPurchasedTrainPack(string s, int howManyCoinsWeHaveSpent, string context)
	{
		int howManyTrainPack = GetPurchasedTrainPack(s) + 1;
		if(BirdcageManager.UseBirdcage())
		{
			BirdcageManager.PushContent(GS_PREFIX + TRAIN_PACK + s, howManyTrainPack);
			BirdcageManager.AddNewGameStats(GS_PREFIX + "_Purchase_" + TRAIN_PACK + s);
			BirdcageManager.AddNewGameStats(GS_PREFIX + GetCurrentLevelName () + "_Purchase_" + TRAIN_PACK + s);
		}
		PlayerPrefs.SetInt(TRAIN_PACK + s, howManyTrainPack);
		if(GameAnalyticsManager.UseGameAnalytics())
		{
			GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Sink, "coins", howManyCoinsWeHaveSpent, "spentOnTrains", TRAIN_PACK + context + "_" + s);
		}
	}

	public static int GetPurchasedCoinsPack(string s)
	{
		return(PlayerPrefs.GetInt(COINS_PACK + s, 0));
	}

	/// <summary>
	/// Increments the count for one coin pack and reports it, then logs a business event and a coin
	/// source of the pack's size; the cost argument is not used here.
	/// </summary>
	public static void AddPurchasedCoinsPack(string choice, string cost, int howManyCoinsInThisPack, string context)
	{
		int howManyCoinsPack = GetPurchasedCoinsPack(choice) + 1;
		if(BirdcageManager.UseBirdcage())
		{
			BirdcageManager.PushContent(GS_PREFIX + COINS_PACK + choice, howManyCoinsPack);
			BirdcageManager.AddNewGameStats(GS_PREFIX + "_Purchase_" + COINS_PACK + choice);
			BirdcageManager.AddNewGameStats(GS_PREFIX + GetCurrentLevelName () + "_Purchase_" + COINS_PACK + choice);
		}
		PlayerPrefs.SetInt(COINS_PACK + choice, howManyCoinsPack);
		if(GameAnalyticsManager.UseGameAnalytics())
		{
			GameAnalyticsSDK.GameAnalytics.NewBusinessEvent("USD", howManyCoinsInThisPack, COINS_PACK, choice, context);
			GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Source, "coins", howManyCoinsInThisPack, "purchased", COINS_PACK + choice);
		}
	}

	public static int GetPurchasedRewindsPack(string s)
	{
		return(PlayerPrefs.GetInt(REWINDS_PACK + s, 0));
	}

	/// <summary>
	/// Increments the count for one rewind pack and logs the rewinds gained; the rewind balance
	/// itself is changed elsewhere through RewindCount.
	/// </summary>
	public static void AddPurchasedRewindsPack(string s, int howManyRewindsInThisPack, string context)
	{
		int howManyRewindsPack = GetPurchasedRewindsPack(s) + 1;
		if(BirdcageManager.UseBirdcage())
		{
			BirdcageManager.PushContent(GS_PREFIX + REWINDS_PACK + s, howManyRewindsPack);
			BirdcageManager.AddNewGameStats(GS_PREFIX + "_Purchase_" + REWINDS_PACK + s);
			BirdcageManager.AddNewGameStats(GS_PREFIX + GetCurrentLevelName () + "_Purchase_" + REWINDS_PACK + s);
		}
		PlayerPrefs.SetInt(REWINDS_PACK + s, howManyRewindsPack);
		if(GameAnalyticsManager.UseGameAnalytics())
		{
			GameAnalyticsSDK.GameAnalytics.NewBusinessEvent("USD", howManyRewindsInThisPack, REWINDS_PACK, s, context);
			GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Source, "rewinds", howManyRewindsInThisPack, "purchased", REWINDS_PACK + s);
		}
	}

	/// <summary>
	/// Only logs the use of a rewind; it does not lower RewindCount.
	/// </summary>
	public static void HaveJustUsedOneRewind()
	{
		if(GameAnalyticsManager.UseGameAnalytics())
		{
			string levelName = GetCurrentLevelName();
			GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Sink, "rewinds", 1, "used", levelName);
		}
	}

	public static void AddSpy(string tag)
	{
		string levelName = GetCurrentLevelName();
		// Spaces in the tag become underscores, so "red door" on level "L1" gives
		// "L1_Spy_red_door".
		string statName = levelName + "_Spy_" + tag.Replace(' ', '_');
		if(BirdcageManager.UseBirdcage())
		{
			BirdcageManager.AddNewGameStats(GS_PREFIX + statName);
		}
		if(GameAnalyticsManager.UseGameAnalytics())
		{
			GameAnalyticsSDK.GameAnalytics.NewDesignEvent(statName);
		}
	}

	/// <summary>
	/// Music and sound effects read as enabled until turned off.
	/// </summary>
	public static bool IsMusicEnabled()
	{
		return (PlayerPrefs.GetInt(MUSIC_ENABLED, 1) == 1);
	}

	public static void SetMusicEnabled(bool b)
	{
		PlayerPrefs.SetInt(MUSIC_ENABLED, (b?1:0));
	}

	public static bool IsSFXEnabled()
	{
		return (PlayerPrefs.GetInt(SFX_ENABLED, 1) == 1);
	}

	public static void SetSFXEnabled(bool b)
	{
		PlayerPrefs.SetInt(SFX_ENABLED, (b?1:0));
	}

	/// <summary>
	/// Debug mode reads as on when the key has never been written, so the first toggle turns it
	/// off.
	/// </summary>
	public static bool IsGameInDebugMode()
	{
		return (PlayerPrefs.GetInt(GAME_IN_DEBUG_MODE, 1) == 1);
	}

	public static void ToggleGameInDebugMode()
	{
		bool gameIsInDebugMode = IsGameInDebugMode();
		PlayerPrefs.SetInt(GAME_IN_DEBUG_MODE, (gameIsInDebugMode?0:1));
	}

	/// <summary>
	/// Adds or replaces the graph node for a level; a later entry with the same name overwrites the
	/// earlier one.
	/// </summary>
	public static void AddMapScreenLevelGraphEntry(int levelIndex, string levelName, string nextLevelName, int goldScore, int silverScore, int bronzeScore, int starCountNeeded)
	{
		LevelInfo li = new LevelInfo(levelIndex, levelName, nextLevelName, goldScore, silverScore, bronzeScore, starCountNeeded);
		s_MapScreenLevelGraph [levelName] = li;
		s_MapScreenLevelGraphIsEmpty = false;
	}

	/// <summary>
	/// Appends without checking, so a name added twice appears twice.
	/// </summary>
	public static void AddLevelThatCanOnlyBeLaunchedFromMapScreen(string levelName)
	{
		s_LevelsThatCanOnlyBeLaunchedFromMapScreen.Add (levelName);
	}

	/// <summary>
	/// Always saves the purchase flag; the flag argument only controls whether the purchase is
	/// reported.
	/// </summary>
	public static void PurchaseLevel(string a_SceneName, bool logIt)
	{
		PlayerPrefs.SetInt(a_SceneName + PURCHASED_LEVEL, 1);
		if(logIt)
		{
			if(BirdcageManager.UseBirdcage())
			{
				BirdcageManager.AddNewGameStats(GS_PREFIX + a_SceneName + PURCHASED_LEVEL);
			}
			if(GameAnalyticsManager.UseGameAnalytics())
			{
				GameAnalyticsSDK.GameAnalytics.NewDesignEvent(a_SceneName + PURCHASED_LEVEL);
			}
		}
	}

	public static bool HasLevelBeenPurchased(string a_SceneName)
	{
		return(PlayerPrefs.GetInt(a_SceneName + PURCHASED_LEVEL, 0) == 1);
	}

	public static bool HasCurrentLevelHasBeenPurchased()
	{
		return (HasLevelBeenPurchased (GetCurrentLevelName ()));
	}

	public static void IncrPlayedLevelsCount()
	{
		PlayerPrefs.SetInt(PlayedLevelsCount_KEY, GetPlayedLevelsCount() + 1);
	}

	public static int GetPlayedLevelsCount()
	{
		return (PlayerPrefs.GetInt(PlayedLevelsCount_KEY, 0));
	}

	public static string GetFacebookLoginScope()
	{
		return ("public_profile,email,user_friends");
	}
	
		public static string GetFacebookPublishActions()
	{
		return ("publish_actions");
	}
	
	/// <summary>
	/// Adds the given number to a running total kept across levels.
	/// </summary>
	public static void IncrementNumberOfTrackPlacedInThisLevel(int a_NumberOfTrackPlacedInThisLevel)
	{
		int oldNumberOfTrackPlaced = PlayerPrefs.GetInt("NumberOfTrackPlaced", 0);
		PlayerPrefs.SetInt("NumberOfTrackPlaced", (a_NumberOfTrackPlacedInThisLevel + oldNumberOfTrackPlaced));
	}
	
	public static void IncrementNumberOfPuzzleCollected()
	{
		int oldNumberOfPuzzleCollected = PlayerPrefs.GetInt("NumberOfPuzzleCollected", 0);
		PlayerPrefs.SetInt("NumberOfPuzzleCollected", (1 + oldNumberOfPuzzleCollected));
	}

	public static bool HasSpecialPassengerBeenCollected(int a_SpecialPassengerIndex)
	{
		return ((PlayerPrefs.GetInt(COLLECTED_SPECIAL_PASSENGER_KEY + a_SpecialPassengerIndex, 0)) == 1);
	}
	
	/// <summary>
	/// Saves the collected flag for the passenger index; the analytics event is sent only when the
	/// description differs from string.Empty.
	/// </summary>
	public static void SetSpecialPassengerCollected(int a_SpecialPassengerIndex, string specialPassengerDesc)
	{
		PlayerPrefs.SetInt(COLLECTED_SPECIAL_PASSENGER_KEY + a_SpecialPassengerIndex, 1);
		if(GameAnalyticsManager.UseGameAnalytics() && specialPassengerDesc != string.Empty)
		{
			GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Complete, "foundSpecialPassenger", specialPassengerDesc);
		}
	}

	/// <summary>
	/// Sort comparer that compares y to x, so lists sort from highest to lowest score.
	/// </summary>
	public static int Compare(LevelScoreInfos x, LevelScoreInfos y)
	{
		return (y.bestScore.CompareTo(x.bestScore));
	}

	/// <summary>
	/// Returns the stored profile picture only while logged in to Facebook, otherwise the default
	/// picture from the settings; the stored picture may still be null when logged in.
	/// </summary>
	public static Texture2D GetPlayerFBProfilePic(GameLogicGlobalSettings a_GameLogicGlobalSettings)
	{
		if(FB.IsLoggedIn)
			return(s_PlayerFBProfilePic);
		return(a_GameLogicGlobalSettings.m_DefaultPlayerFBPic);
	}
	
	public static void SetPlayerFBProfilePic(Texture2D tex)
	{
		s_PlayerFBProfilePic = tex;
	}
	
	/// <summary>
	/// Builds the score list shown for a level: the player's best score (unless skipped) with the
	/// player's picture, plus three reference rows, sorted highest first. Example: best 120 with
	/// gold 150, silver 100 and bronze 50 gives 150, 120, 100, 50; a player who never scored
	/// appears with -1 and so sorts last.
	/// </summary>
	public static List<LevelScoreInfos> GetLevelScoreInfosOnLevel(GameLogicGlobalSettings a_GameLogicGlobalSettings, string levelName, bool skipBestScoreOnLevel)
	{
		bool skipTheFacebookTexture = false;
		Texture2D fbprofilePic = GetPlayerFBProfilePic(a_GameLogicGlobalSettings);
		List<LevelScoreInfos> lsi = new List<LevelScoreInfos>();

		if(!skipBestScoreOnLevel)
		{
			int bestScoreOnLevel = GetBestScoreOnLevel(levelName);
			lsi.Add(new LevelScoreInfos(bestScoreOnLevel, fbprofilePic, string.Empty));
		}

		if(!skipTheFacebookTexture)
		{
			Texture2D fb1 = null, fb2 = null, fb3 = null;
			// The three placeholder pictures are requested with the level name's hash code, so the
			// same level name passes the same number to the settings object.
			a_GameLogicGlobalSettings.Get3RandomDefaultFBProfilePic(levelName.GetHashCode(), ref fb1, ref fb2, ref fb3);
			// A level missing from the graph gets fixed reference scores 3, 2 and 1 instead of its
			// thresholds.
			if(s_MapScreenLevelGraph == null || !s_MapScreenLevelGraph.ContainsKey(levelName))
			{
				lsi.Add(new LevelScoreInfos(3,fb1, string.Empty));
				lsi.Add(new LevelScoreInfos(2,fb2, string.Empty));
				lsi.Add(new LevelScoreInfos(1,fb3, string.Empty));
			}
			else
			{
				LevelInfo thisLevelInfo = (LevelInfo)s_MapScreenLevelGraph[levelName];
				lsi.Add(new LevelScoreInfos(thisLevelInfo.goldScore,   fb1, string.Empty));
				lsi.Add(new LevelScoreInfos(thisLevelInfo.silverScore, fb2, string.Empty));
				lsi.Add(new LevelScoreInfos(thisLevelInfo.bronzeScore, fb3, string.Empty));
			}
		}
		lsi.Sort(Compare);
		return lsi;
	}

	public static void SetLevelStartedFromSuggestionScreen(bool b)
	{
		PlayerPrefs.SetInt(LEVEL_STARTED_FROM_SUGGESTION_SCREEN, b?1:0);
	}

	public static bool GetLevelStartedFromSuggestionScreen()
	{
		return (PlayerPrefs.GetInt(LEVEL_STARTED_FROM_SUGGESTION_SCREEN, 0) == 1);
	}

	public static void SetLevelStartedFromCarousselScreen(bool b)
	{
		PlayerPrefs.SetInt(LEVEL_STARTED_FROM_CAROUSSEL_SCREEN, b?1:0);
	}
	
	public static bool GetLevelStartedFromCarousselScreen()
	{
		return (PlayerPrefs.GetInt(LEVEL_STARTED_FROM_CAROUSSEL_SCREEN, 0) == 1);
	}

	public static void SetLevelStartedWithSuggestedChoice1(bool b)
	{
		PlayerPrefs.SetInt(LEVEL_STARTED_WITH_SUGGESTED_CHOICE_1, b?1:0);
	}

	public static bool GetLevelStartedWithSuggestedChoice1()
	{
		return (PlayerPrefs.GetInt(LEVEL_STARTED_WITH_SUGGESTED_CHOICE_1, 0) == 1);
	}

	public static void SetLevelStartedWithSuggestedChoice2(bool b)
	{
		PlayerPrefs.SetInt(LEVEL_STARTED_WITH_SUGGESTED_CHOICE_2, b?1:0);
	}
	
	public static bool GetLevelStartedWithSuggestedChoice2()
	{
		return (PlayerPrefs.GetInt(LEVEL_STARTED_WITH_SUGGESTED_CHOICE_2, 0) == 1);
	}

	/// <summary>
	/// Clears every flag and choice recorded about how the last level was started, so the next
	/// start begins with none set.
	/// </summary>
	public static void UnSetAllSmartRestartStuff()
	{
		SetLevelStartedFromSuggestionScreen(false);
		SetLevelStartedWithSuggestedChoice1(false);
		SetLevelStartedWithSuggestedChoice2(false);
		SetLevelStartedFromCarousselScreen(false);
		SetLevelStartedWithCarousselChoiceWorker(string.Empty);
		SetLevelStartedWithCarousselChoiceTrain(string.Empty);
	}

	public static void SetLevelStartedWithCarousselChoiceWorker(string workerType)
	{
		PlayerPrefs.SetString(LEVEL_STARTED_WITH_CAROUSSEL_CHOICE_WORKER, workerType);
	}

	public static string GetLevelStartedWithCarousselChoiceWorker()
	{
		return (PlayerPrefs.GetString(LEVEL_STARTED_WITH_CAROUSSEL_CHOICE_WORKER, string.Empty));
	}

	public static void SetLevelStartedWithCarousselChoiceTrain(string trainType)
	{
		PlayerPrefs.SetString(LEVEL_STARTED_WITH_CAROUSSEL_CHOICE_TRAIN, trainType);
	}
	
	public static string GetLevelStartedWithCarousselChoiceTrain()
	{
		return (PlayerPrefs.GetString(LEVEL_STARTED_WITH_CAROUSSEL_CHOICE_TRAIN, string.Empty));
	}


	public static void HaveJustSharedOnFB(string s)
	{
		if(GameAnalyticsManager.UseGameAnalytics())
		{
			GameAnalyticsSDK.GameAnalytics.NewDesignEvent("FBShared:" + GetCurrentLevelName() + ":" + s);
		}
	}

	public static void LogScoreError(int oddScore)
	{
		if(GameAnalyticsManager.UseGameAnalytics())
		{
			GameAnalyticsSDK.GameAnalytics.NewDesignEvent("ScoreError:" + GetCurrentLevelName() + ":" + oddScore.ToString());
		}
	}

	/// <summary>
	/// Registers a product under its productId for FindIapProduct.
	/// </summary>
	public static void AddIapProduct(IAPProduct p)
	{
		s_IapProductsHashtable[p.productId] = p;
	}

	/// <summary>
	/// Returns null for an unknown key instead of throwing.
	/// </summary>
	public static IAPProduct FindIapProduct(string a_IapKey)
	{
		if (!(s_IapProductsHashtable.ContainsKey(a_IapKey)))
			return(null);
		return((IAPProduct)s_IapProductsHashtable[a_IapKey]);
	}

	/// <summary>
	/// The unlock flag is saved in every case; restore only suppresses the analytics event, so
	/// restoring earlier purchases is not logged again.
	/// </summary>
	public static void HaveJustUnlockedGameSection(string gameSection, bool restore)
	{
		PlayerPrefs.SetInt("UnlockedGameSection_" + gameSection, 1);
		if (!restore)
		{
			if(GameAnalyticsManager.UseGameAnalytics())
			{
				GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UnlockedGameSection:" + gameSection);
			}
		}
	}

	public static bool HasThisGameSectionBeenUnlocked(string gameSection)
	{
		return (PlayerPrefs.GetInt("UnlockedGameSection_" + gameSection, 0) == 1);
	}

	/// <summary>
	/// Picks a picture link from the last digit of a number in 0..999: digits 1 to 6 select their
	/// own link and digits 0, 7, 8 and 9 share the last one, so the last link is chosen four times
	/// in ten.
	/// </summary>
	public static string GetLocoLocoPicUrl()
	{
		int rnd = UnityEngine.Random.Range (0, 1000);
		int lastDigit = rnd % 10;
		if (lastDigit == 1)
		        return ("https://media.example/pics/pic1_45x45.png");
		if (lastDigit == 2)
		        return ("https://media.example/pics/pic2_45x45.png");
		if (lastDigit == 3)
		        return ("https://media.example/pics/pic3_45x45.png");
		if (lastDigit == 4)
		        return ("https://media.example/pics/pic4_45x45.png");
		if (lastDigit == 5)
		        return ("https://media.example/pics/pic5_45x45.png");
		if (lastDigit == 6) 
		        return ("https://media.example/pics/pic6_225x113.png");
		else
	        	return ("https://media.example/pics/pic7_652x326.png");
	}

	public static string GetIxronorGamesSmartURL()
	{
		return ("https://game-page.example/");
	}

	/// <summary>
	/// Stored as 1 or 0; the getter treats a key never written as not connected.
	/// </summary>
	public static void SetConnectedToFacebook(bool b)
	{
		PlayerPrefs.SetInt("ConnectedToFacebook", (b?(1):(0)));
	}

	public static bool GetConnectedToFacebook()
	{
		return (PlayerPrefs.GetInt("ConnectedToFacebook")==1);
	}

	/// <summary>
	/// Hashtable.Add throws on a duplicate key, so an existing entry is kept and the new texture
	/// ignored.
	/// </summary>
	public static void AddFacebookPic(string facebookId, Texture2D tex)
	{
		if(HasFacebookPic(facebookId))
		{
			Debug.Log("Early out from AddFacebookPic for " + facebookId);
			return;
		}
		Debug.Log("AddFacebookPic for " + facebookId + " " + tex);
		s_FacebookPics.Add(facebookId, tex);
	}

	public static bool HasFacebookPic(string facebookId)
	{
		return (s_FacebookPics.ContainsKey(facebookId));
	}

	/// <summary>
	/// Returns null for an id that has not been cached.
	/// </summary>
	public static Texture2D GetFacebookPic(string facebookId)
	{
		if (!s_FacebookPics.ContainsKey(facebookId)) 
			return(null);
		Debug.Log("Get(cached)FacebookPic for " + facebookId);
		return((Texture2D)s_FacebookPics[facebookId]);
	}

	#region Achievements
	/// <summary>
	/// Achievement counters: each stores only a higher value, then passes it to its tier check.
	/// </summary>
	public static int MaxPassengerCollected
	{
		get{
				return(PlayerPrefs.GetInt(MAX_PASSENGER_COLLECTED, 0));
			}
		set {
				if(value <= MaxPassengerCollected)
					return; //only store a new max if it's a real one
				PlayerPrefs.SetInt(MAX_PASSENGER_COLLECTED, value);
				CheckMaxPassengerCollectedForAchievement(value);
			}
	}
	
	public static int MaxTreasureCollected
	{
		get{
				return(PlayerPrefs.GetInt(MAX_TREASURE_COLLECTED, 0));
			}
		set {
				if(value <= MaxTreasureCollected)
					return; //only store a new max if it's a real one
				PlayerPrefs.SetInt(MAX_TREASURE_COLLECTED, value);
				CheckMaxTreasureCollectedForAchievement(value);
			}
	}
	
	public static int MaxPuzzleSolved
	{
		get{
				return(PlayerPrefs.GetInt(MAX_PUZZLE_SOLVED, 0));
			}
		set {
				if(value <= MaxPuzzleSolved)
					return; //only store a new max if it's a real one
				PlayerPrefs.SetInt(MAX_PUZZLE_SOLVED, value);
				CheckMaxPuzzleSolvedForAchievement(value);
			}
	}
	
	public static int MaxSpecialistsUsed
	{
		get{
				return(PlayerPrefs.GetInt(MAX_SPECIALISTS_USED, 0));
			}
		set {
				if(value <= MaxSpecialistsUsed)
					return; //only store a new max if it's a real one
				PlayerPrefs.SetInt(MAX_SPECIALISTS_USED, value);
				CheckMaxSpecialistsUsedForAchievement(value);
			}
	}
	public static int MaxSpecialTrainsUsed
	{
		get{
				return(PlayerPrefs.GetInt(MAX_SPECIAL_TRAINS_USED, 0));
			}
		set {
				if(value <= MaxSpecialTrainsUsed)
					return; //only store a new max if it's a real one
				PlayerPrefs.SetInt(MAX_SPECIAL_TRAINS_USED, value);
				CheckMaxSpecialTrainsUsedForAchievement(value);
			}
	}

	
	/// <summary>
	/// Saves the local unlocked flag first and calls Play Game Services only when signed in; later
	/// checks read the local flag, so an achievement saved while signed out is not sent again by
	/// these checks.
	/// </summary>
	static void UnlockAchievement(string key, string name)
	{
		Debug.Log("Unlocking Achievement " + name + " " + key);
		PlayerPrefs.SetInt("AchievementUnlocked_" + name, 1);
		if(PlayGameServices.isSignedIn())
		{
			PlayGameServices.unlockAchievement(key, true);
		}
	}
	
	/// <summary>
	/// True once UnlockAchievement has saved the flag for this name.
	/// </summary>
	static bool HasAchievementBeenUnlocked(string name)
	{
		return(PlayerPrefs.GetInt("AchievementUnlocked_" + name, 0) == 1);
	}
	
	/// <summary>
	/// Tiers are checked lowest first and a higher tier is tested only once the lower one is
	/// already unlocked, so each call unlocks at most one tier. Example: a first call with 60000
	/// unlocks only tier 1; the next qualifying call unlocks tier 2.
	/// </summary>
	static void CheckMaxCoinScoreForAchievement(int ms)
	{
		if(ms >= 5000)
		{
			if(!HasAchievementBeenUnlocked("achievementCoin_collector_1"))
			{
				UnlockAchievement("ACHIEVEMENT_ID_COIN_COLLECTOR_1", "achievementCoin_collector_1");
			}
			else if(ms >=  50000)
			{
				if(!HasAchievementBeenUnlocked("achievementCoin_collector_2"))
				{
					UnlockAchievement("ACHIEVEMENT_ID_COIN_COLLECTOR_2", "achievementCoin_collector_2");
				}
				else if(ms >= 150000)
				{
					if(!HasAchievementBeenUnlocked("achievementCoin_collector_3"))
					{
						UnlockAchievement("ACHIEVEMENT_ID_COIN_COLLECTOR_3", "achievementCoin_collector_3");
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Passenger tiers at 30, 100 and 300, unlocked one per call in order.
	/// </summary>
	static void CheckMaxPassengerCollectedForAchievement(int pc)
	{
		if(pc >= 30)
		{
			if(!HasAchievementBeenUnlocked("achievementPassenger_collector_1"))
			{
				UnlockAchievement("ACHIEVEMENT_ID_PASSENGER_COLLECTOR_1", "achievementPassenger_collector_1");
			}
			else if(pc >= 100)
			{
				if(!HasAchievementBeenUnlocked("achievementPassenger_collector_2"))
				{
					UnlockAchievement("ACHIEVEMENT_ID_PASSENGER_COLLECTOR_2", "achievementPassenger_collector_2");
				}
				else if(pc >= 300)
				{
					if(!HasAchievementBeenUnlocked("achievementPassenger_collector_3"))
					{
						UnlockAchievement("ACHIEVEMENT_ID_PASSENGER_COLLECTOR_3", "achievementPassenger_collector_3");
					}
				}
			}
					
		}
	}
	
	/// <summary>
	/// Treasure tiers at 1, 10, 30 and 50; a value of 50 still needs four qualifying calls to reach
	/// the top tier.
	/// </summary>
	static void CheckMaxTreasureCollectedForAchievement(int tc)
	{
		if(tc >= 1)
		{
			if(!HasAchievementBeenUnlocked("achievementTreasure_hunter_0"))
			{
				UnlockAchievement("ACHIEVEMENT_ID_TREASURE_HUNTER_0", "achievementTreasure_hunter_0");
			}
			else if(tc >= 10)
			{
				if(!HasAchievementBeenUnlocked("achievementTreasure_hunter_1"))
				{
					UnlockAchievement("ACHIEVEMENT_ID_TREASURE_HUNTER_1", "achievementTreasure_hunter_1");
				}
				else if(tc >= 30)
				{
					if(!HasAchievementBeenUnlocked("achievementTreasure_hunter_2"))
					{
						UnlockAchievement("ACHIEVEMENT_ID_TREASURE_HUNTER_2", "achievementTreasure_hunter_2");
					}
					else if(tc >= 50)
					{
						if(!HasAchievementBeenUnlocked("achievementTreasure_hunter_3"))
						{
							UnlockAchievement("ACHIEVEMENT_ID_TREASURE_HUNTER_3", "achievementTreasure_hunter_3");
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Puzzle tiers at 1, 5 and 10, unlocked one per call in order.
	/// </summary>
	static void CheckMaxPuzzleSolvedForAchievement(int ps)
	{
		if(ps >= 1)
		{
			if(!HasAchievementBeenUnlocked("achievementPuzzle_solver_0"))
			{
				UnlockAchievement("ACHIEVEMENT_ID_PUZZLE_SOLVER_0", "achievementPuzzle_solver_0");
			}
			else if(ps >= 5)
			{
				if(!HasAchievementBeenUnlocked("achievementPuzzle_solver_1"))
				{
					UnlockAchievement("ACHIEVEMENT_ID_PUZZLE_SOLVER_1", "achievementPuzzle_solver_1");
				}
				else if(ps >= 10)
				{
					if(!HasAchievementBeenUnlocked("achievementPuzzle_solver_2"))
					{
						UnlockAchievement("ACHIEVEMENT_ID_PUZZLE_SOLVER_2", "achievementPuzzle_solver_2");
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Level tiers at 10 and 50, compared against the highest played level index.
	/// </summary>
	static void CheckMaxPlayedLevelForAchievement(int pl)
	{
		if(pl >= 10)
		{
			if(!HasAchievementBeenUnlocked("achievementReach_level_10"))
			{
				UnlockAchievement("ACHIEVEMENT_ID_REACH_LEVEL_10", "achievementReach_level_10");
			}
			else if(pl >= 50)
			{
				if(!HasAchievementBeenUnlocked("achievementReach_level_50"))
				{
					UnlockAchievement("ACHIEVEMENT_ID_REACH_LEVEL_50", "achievementReach_level_50");
				}
			}
		}
	}
	
	/// <summary>
	/// Single tier: unlocked the first time the highest count reaches 10.
	/// </summary>
	static void CheckMaxSpecialistsUsedForAchievement(int su)
	{
		if(su >= 10)
		{
			if(!HasAchievementBeenUnlocked("achievementUse_10_specialists"))
			{
				UnlockAchievement("ACHIEVEMENT_ID_USE_10_SPECIALISTS", "achievementUse_10_specialists");
			}
		}
	}
	
	/// <summary>
	/// Single tier for special trains, also reached at a count of 10.
	/// </summary>
	static void CheckMaxSpecialTrainsUsedForAchievement(int su)
	{
		if(su >= 10)
		{
			if(!HasAchievementBeenUnlocked("achievementUse_10_special_trains"))
			{
				UnlockAchievement("ACHIEVEMENT_ID_USE_10_SPECIAL_TRAINS", "achievementUse_10_special_trains");
			}
		}
	}
	#endregion
}
