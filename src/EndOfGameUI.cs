/*
 * Runs the end-of-level screen. A SetState overload records the outcome and picks the headline,
 * then shows stars with dancing copies of the collected passengers. On a win, coroutines count
 * level coins, wood and time into a total, grant any treasure or special-passenger reward, then
 * save stars and coins and fill a three-row leaderboard. Start must run before SetState: it builds
 * the 3- or 6-star layout, whose star textures and anchors it receives through ref, and it hides
 * every widget. Update applies star textures once. Buttons lead to the next level, a restart, the
 * world map, a secret level or a feed post.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TORVITRO;

using Facebook;
using Holoville.HOTween;

/// <summary>
/// Before a win, the Score property and InitWood or InitTimer must be set up for any nonzero rate,
/// because UpdateFinalScore reads m_Score on every win and reads m_WoodStock or m_Timer only when
/// its rate is above 0.
/// </summary>
public class EndOfGameUI : MonoBehaviour
{
	/// <summary>
	/// None means no outcome yet, and Update does nothing until a SetState call replaces it.
	/// WasPuzzleLevel groups the three puzzle states. Only Won is reported to GameApplication as a
	/// win; every other state is reported as a loss.
	/// </summary>
	public enum State
	{
		None,
		Won,
		Lost,
		FoundSecretLevel,
		CollectedAllPuzzleRightOrder,
		CollectedAllPuzzleWrongOrder,
		NotCollectedAllPuzzle,
		TrainCrashed
	}
	
	/// <summary>
	/// SetState may overwrite the value it was given with Lost when no passenger was delivered.
	/// </summary>
	private State m_State = State.None;
	
	/// <summary>
	/// Stars granted for a puzzle solved in the right order; UpdateGUIText puts this into
	/// m_StarCountWeHaveJustWon, the same field that holds the passenger count on normal levels.
	/// </summary>
	public int m_StarCollectedPerPuzzleLevel = 3;
	
	/// <summary>
	/// Each message is formatted with the loaded scene index minus 2 as {0}. On a plain win
	/// FinishPostGameStatusToFacebook picks one of these by passenger count.
	/// </summary>
	public LocalizedString m_FacebookMsgDefaultLevel_1star = null;
	public LocalizedString m_FacebookMsgDefaultLevel_2stars = null;
	public LocalizedString m_FacebookMsgDefaultLevel_3stars = null;
	public LocalizedString m_FacebookMsgDefaultLevel_4stars = null;
	public LocalizedString m_FacebookMsgDefaultLevel_5stars = null;
	public LocalizedString m_FacebookMsgDefaultLevel_6stars = null;
	public LocalizedString m_FacebookMsgFoundSecretLevel = null;
	public LocalizedString m_FacebookMsgFoundSecretTreasure = null;
	public LocalizedString m_FacebookMsgPuzzleLevel = null;

	/// <summary>
	/// m_GameWonLocString is used as a format taking the passenger count and the star maximum; the
	/// other strings are written to the headline as they are.
	/// </summary>
	public LocalizedString m_GameWonLocString = null;
	public LocalizedString m_PerfectGameWonLocString = null;
	public LocalizedString m_FoundSecretLevelLocString = null;
	public LocalizedString m_PuzzleLevelCollectedOKLocString = null;
	public LocalizedString m_PuzzleLevelCollectedWrongLocString = null;	
	public LocalizedString m_PuzzleLevelNotCollectedLocString = null;		
	public LocalizedString m_PuzzleLevelRewardLocString = null;	
	public LocalizedString m_SpecialPassengerCollectedRewardLocString = null;	
	public LocalizedString m_GameLostLocString = null;
	public LocalizedString m_TrainCrashedLocString = null;
	
	public GUIText m_GameStateGUIText = null;
	/// <summary>
	/// Subtracted from the headline's local x when ShowButtons(true) runs in the TrainCrashed
	/// state.
	/// </summary>
	public float m_GameStateGUITextOffsetOnTrainCrashed = 0.04f;
	public GameObject m_UIsGold = null;
	public GUITexture m_ScorePicGold = null;
	public GUIText m_ScoreGuiTextGold = null;
	public GameObject m_UIsSilver = null;
	public GUITexture m_ScorePicSilver = null;
	public GUIText m_ScoreGuiTextSilver = null;
	
	public GameObject m_UIsBronze = null;
	public GUITexture m_ScorePicBronze = null;
	public GUIText m_ScoreGuiTextBronze = null;
	public GUITexture m_FacebookGuiTexture = null;
	public GUIDelegate m_FacebookGuiDelegate = null;
	public Texture2D m_FacebookIconGreyedOut = null;
	
	public GUITexture m_ContinueGuiTexture = null;
	public GUITexture m_RestartGuiTexture = null;
	public GUITexture m_StopGuiTexture = null;
	public GUIDelegate m_ContinueGuiDelegate = null;
	public GUIDelegate m_RestartGuiDelegate = null;
	public GUIDelegate m_StopGuiDelegate = null;
	/// <summary>
	/// Local y given to the share icon when a secret level was found.
	/// </summary>
	public float m_FacebookYPositionOnSpecialEndGame = -0.15f;
	
	/// <summary>
	/// Start instantiates one of these, the 6-star one on capitol city levels. It fills
	/// m_Star1..m_Star6 and the passenger anchors by ref. On a 3-star layout the fourth to sixth
	/// stay null, so every use of them is guarded by m_CurrentLevelIsCapLevel.
	/// </summary>
	public EndGameUIStarsLayout m_3StarsLayoutPrefab = null; 
	public EndGameUIStarsLayout m_6StarsLayoutPrefab = null; 
	private GUITexture m_Star1 = null;
	private GUITexture m_Star2 = null;
	private GUITexture m_Star3 = null;
	private GUITexture m_Star4 = null;
	private GUITexture m_Star5 = null;
	private GUITexture m_Star6 = null;	
	
	/// <summary>
	/// Instantiated only after the old screen has slid away in ShowCollectedTreasure or
	/// ShowCollectedSpecialPassenger.
	/// </summary>
	public EndGameUIShowTreasure m_EndGameUIShowTreasurePrefab = null; 
	public EndGameUIShowSpecialPassenger m_EndGameUIShowSpecialPassengerPrefab = null; 
	
	/// <summary>
	/// Anchors for the passenger copies. Start rescales their world positions to the screen ratio,
	/// and FixPassengerGO parents each copy to one of them.
	/// </summary>
	private Transform m_Star1PassengerTransform = null;
	private Transform m_Star2PassengerTransform = null;
	private Transform m_Star3PassengerTransform = null;
	private Transform m_Star4PassengerTransform = null;
	private Transform m_Star5PassengerTransform = null;
	private Transform m_Star6PassengerTransform = null;

	public Transform m_GameStateGO = null;
	
	public TreasureEndGameUI m_TreasureEndGameUI = null;
	
	/// <summary>
	/// ShowStarsFromStarCount picks one of the three star textures for each star slot.
	/// </summary>
	public Texture2D m_StarOK = null;
	public Texture2D m_StarFailed = null;
	public Texture2D m_StarFailedButOKFromPreviousRun = null;
	/// <summary>
	/// Shown on Continue after a loss on a level whose stored star count is not above 0; the button
	/// then has no handler.
	/// </summary>
	public Texture2D m_ContinueGreyedOut = null;
	
	public GUITexture m_FinalScoreBGTexture = null;
	public CoinCountUI m_CoinCountUI = null; 
	
	/// <summary>
	/// Holds copies made by FixPassengerGO, so DestroyPassengers can remove them before a level
	/// load.
	/// </summary>
	private List<Passenger> m_SpawnedPassengers = new List<Passenger>();
	
	/// <summary>
	/// A rate of 0 skips the wood or time step of the tally; InitWood and InitTimer set these
	/// rates.
	/// </summary>
	private int m_WoodToCoinConversionRate = 0;
	private int m_TimeToCoinConversionRate = 0;
	
	public AudioClip m_SoundFxOneStar = null;
	public AudioClip m_SoundFxTwoStars = null;
	public AudioClip m_SoundFxThreeStars = null;
	
	public GUIText m_FinalScoreGUIText = null;
	public GUITexture m_FinalScoreCoinIcon = null;
	public GUITexture m_FinalScoreBoarder = null;
	public Transform m_FinalScoreTransform = null;
	
	/// <summary>
	/// ShowButtons applies these by puzzle outcome. The two BlueBg values are used as x/y scale of
	/// the score background, not as positions.
	/// </summary>
	public Vector2 m_PuzzleTextPosition;
	public Vector2 m_PuzzleFailedTextPosition;
	public Vector2 m_PuzzleCoinScorePosition;
	public Vector2 m_PuzzleFacebookIconPosition;
	public Vector2 m_PuzzleFacebookCoinBonusIconPosition;
	public Vector2 m_PuzzleLettersPosition;
	public Vector2 m_PuzzleFailedLettersPosition;
	public Vector2 m_PuzzleBlueBg;
	public Vector2 m_PuzzleFailedBlueBg;
	public float m_PuzzleLettersSpaceBetweenEachLetter;
	
	public GameObject m_PuzzleRewardPrefab = null;
	public Vector3 m_PuzzleRewardPosition;
	
	public GameObject m_FacebookPostCoinBonusGO = null;
	
	/// <summary>
	/// Passed as the speed argument of both count coroutines, where it sets how many frames a count
	/// takes whatever its size; see AnimGuiTexts.
	/// </summary>
	public float m_UpdateFinalScoreAnimDurationPerCoin = 4.0f;
	public float m_CollectedTreasureEaseDuration = 1.5f;
	public EaseType m_CollectedTreasureEaseType = EaseType.EaseInOutQuad;
	
	// properties
	private Score		m_Score = null;
	/// <summary>
	/// Set from outside; UpdateFinalScore reads its coin amount and its GUIText at the start of the
	/// tally.
	/// </summary>
	public Score Score
	{ 
		get { return m_Score; }
		set { m_Score = value; }
	}
	
	private WoodStock	m_WoodStock = null;
	private Timer		m_Timer = null;
	
	// Score part
	private int m_CurrentTotalCoinAmount = 0;
	private int m_CurrentTotalPassengerCount = 0;
	/// <summary>
	/// Set by Update from the passenger count on non-puzzle levels, or by UpdateGUIText on a
	/// right-order puzzle.
	/// </summary>
	private int m_StarCountWeHaveJustWon = 0;
	private bool m_TutorialMode = false;
	/// <summary>
	/// Stays 0 unless ComputeStarWon finds new stars on a level that was not purchased.
	/// </summary>
	private int m_TotalStarCount = 0;
	private Treasure m_CollectedTreasure = null;
	private Passenger m_CollectedSpecialPassenger = null;
	
	// cache
	private GameLogic m_GameLogic = null;
	
	// secret level stuff
	private string m_SecretLevelName = string.Empty;
	private string m_PuzzleWordCollected = string.Empty;
	
	// cap level stuff
	bool m_CurrentLevelIsCapLevel = false;

	/// <summary>
	/// Destroyed, and set to null, when a treasure or special-passenger reward takes over the
	/// screen.
	/// </summary>
	private EndGameUIStarsLayout starsLayout = null;
		
	/// <summary>
	/// The secret level name is stored after the main overload runs. That is enough because
	/// LoadSecretLevel reads it only when the button is touched.
	/// </summary>
	public void SetState(GameLogic gl, State s, int passengerCount, List<Passenger> passengerList, bool tutorialMode, string a_SecretLevelName)
	{
		m_GameLogic = gl;
		SetState(gl, s, passengerCount, passengerList, tutorialMode, null, null);
		m_SecretLevelName = a_SecretLevelName;
	}
	
	private bool WasPuzzleLevel()
	{
		return	m_State == State.CollectedAllPuzzleRightOrder || 
				m_State == State.CollectedAllPuzzleWrongOrder ||
				m_State == State.NotCollectedAllPuzzle;
	}
	
	/// <summary>
	/// Passes a passenger count of 0 and no list. Puzzle states are exempt from the Lost fallback,
	/// so the 0 does not turn this into a loss.
	/// </summary>
	public void SetState(GameLogic gl, State s, string puzzleWordCollected, Treasure collectedTreasure)
	{
		m_GameLogic = gl;
		m_PuzzleWordCollected = puzzleWordCollected;
		SetState(gl, s, 0, null, false, collectedTreasure, null);
	}
	
	/// <summary>
	/// Records the outcome and sets the headline, stars and coin counter. It reports the result and
	/// shows the buttons or the leaderboard, then marks the level finished. On Won, UpdateGUIText
	/// starts UpdateFinalScore, which brings the buttons up later.
	/// </summary>
	public void SetState(GameLogic gl, State s, int passengerCount, List<Passenger> passengerList, bool tutorialMode, Treasure collectedTreasure, Passenger collectedSpecialPassenger)
	{
		m_GameLogic = gl;
		m_CurrentTotalPassengerCount = passengerCount;
		m_TutorialMode = tutorialMode;
		m_State = s;
		m_CollectedTreasure = collectedTreasure;
		m_CollectedSpecialPassenger = collectedSpecialPassenger;
		// No more stars issue (special one, won ... )
		if( m_State != State.FoundSecretLevel 
			&& m_State != State.TrainCrashed 
			&& !WasPuzzleLevel() 
			&& m_CurrentTotalPassengerCount < 1)
		{
			m_State = State.Lost;
		}
		
		// Runs before ShowStarIcons and before the level is marked finished; on a right-order
		// puzzle it reads HasCurrentLevelBeenFinished, so that check still sees the state from
		// before this run.
		UpdateGUIText();
		// Stars stay hidden on a secret-level find, and passenger copies appear only when a list
		// was given.
		ShowStarIcons( (m_State != State.FoundSecretLevel) , passengerList);
		
		m_CoinCountUI.Reset();
		m_CoinCountUI.Show(true);
		
		// The detail string joins state and count, e.g. "Won_2" or "Lost_0".
		GameApplication.SetGameStateOnCurrentLevel(
			m_State == State.Won?GameApplication.GameState.Won:GameApplication.GameState.Lost,
			m_State.ToString() + "_" + m_CurrentTotalPassengerCount,
			m_CurrentTotalCoinAmount);
		
		// These outcomes get buttons at once. A win waits for UpdateFinalScore, which calls
		// ShowButtons when the tally and any reward are done.
		if(m_State == State.FoundSecretLevel
			|| m_State == State.Lost
			|| m_State == State.TrainCrashed)
		{
			ShowButtons(true);
		}
		
		// Puzzle outcomes get buttons at once, even while the puzzle tally runs. Other outcomes
		// show the leaderboard rows from scoreInfos, which Start loaded and OnRetrieveScores may
		// since have extended and sorted.
		if( WasPuzzleLevel() )
		{
			ShowButtons(true);
		}
		else
		{
			ShowLeaderboardUI(true);
			UpdateGold(scoreInfos[0].tex,scoreInfos[0].bestScore);
			UpdateSilver(scoreInfos[1].tex,scoreInfos[1].bestScore);
			UpdateBronze(scoreInfos[2].tex,scoreInfos[2].bestScore);
		}
		
		// Must come after UpdateGUIText, whose MaxPuzzleSolved increment depends on the level not
		// yet being marked finished.
		GameApplication.SetCurrentLevelFinished();
	}
	
	/// <summary>
	/// Touch handler: the index and object arguments are ignored.
	/// </summary>
	private void LoadSecretLevel(int idx, GameObject go)
	{
		GameApplication.LoadSecretLevel( m_SecretLevelName );
	}
	
	private void BackToHomeScreen(int idx, GameObject go)
	{
		GameApplication.LoadCurrentWorldMap();
	}
	
	/// <summary>
	/// With b true it wires the four handlers, then adjusts them for login and outcome, then moves
	/// widgets for special layouts. With b false it only hides the textures and stops the
	/// delegates.
	/// </summary>
	private void ShowButtons(bool b)
	{
		m_FacebookGuiTexture.enabled = b;
		m_ContinueGuiTexture.enabled = b;
		m_RestartGuiTexture.enabled = b;
		m_StopGuiTexture.enabled = b;
		
		if(b)
		{
			m_ContinueGuiDelegate.m_OnTouchedGUIDelegate = NextLevel;
			m_RestartGuiDelegate.m_OnTouchedGUIDelegate = TryAgain;
			m_StopGuiDelegate.m_OnTouchedGUIDelegate = StopPlaying;
			m_FacebookGuiDelegate.m_OnTouchedGUIDelegate = PostGameStatusToFacebook;
			// Without a login the share icon gets the greyed texture and is hidden.
			if(!FB.IsLoggedIn)
			{
				m_FacebookGuiTexture.texture = m_FacebookIconGreyedOut;
				m_FacebookGuiDelegate.m_CanUpdate = false;
				m_FacebookGuiTexture.enabled = false;
			}
			
			// Format fills the label's {0} with the share bonus. Once the placeholder has been
			// replaced, later calls leave the text unchanged.
			if(FB.IsLoggedIn)
			{
				m_FacebookPostCoinBonusGO.gameObject.SetActiveRecursivelyOK(true);
				GUIText txt = m_FacebookPostCoinBonusGO.GetComponentInChildren<GUIText>();
				txt.text = string.Format( txt.text, m_GameLogic.m_GlobalSettingsPrefab.m_CoinBonusWhenPostToFacebook ); 
			}
			else
			{
				m_FacebookPostCoinBonusGO.gameObject.SetActiveRecursivelyOK(false);
			}
			
			// Continue is disabled after a loss if the level never earned a star, so the player
			// cannot skip ahead.
			if ( m_State == State.Lost || m_State == State.TrainCrashed )
			{
				bool couldEarnAtLeastOneStar = GameApplication.CurrentLevelStarCount > 0;
				if(!couldEarnAtLeastOneStar)
				{
					m_ContinueGuiTexture.texture = m_ContinueGreyedOut;
					m_ContinueGuiDelegate.m_OnTouchedGUIDelegate = null;
				}
			}
			else if( m_State == State.FoundSecretLevel )
			{
				m_RestartGuiTexture.texture = m_ContinueGuiTexture.texture;
				m_RestartGuiDelegate.m_OnTouchedGUIDelegate = LoadSecretLevel;
				
				m_ContinueGuiTexture.enabled = false;
				m_ContinueGuiDelegate.m_OnTouchedGUIDelegate = null;
				
				m_StopGuiTexture.enabled = false;
				m_StopGuiDelegate.m_OnTouchedGUIDelegate = null;

			}
		}
		
		m_ContinueGuiDelegate.m_CanUpdate = b;
		m_RestartGuiDelegate.m_CanUpdate = b;
		m_StopGuiDelegate.m_CanUpdate = b;
		m_FacebookGuiDelegate.m_CanUpdate = b;
		// Sharing is turned off for every failed outcome, overriding the setup above.
		if ( m_State == State.Lost || m_State == State.TrainCrashed || m_State == State.CollectedAllPuzzleWrongOrder || m_State == State.NotCollectedAllPuzzle )
		{
			m_FacebookGuiDelegate.m_CanUpdate = false;
			m_FacebookGuiTexture.enabled = false;
			m_FacebookPostCoinBonusGO.gameObject.SetActiveRecursivelyOK(false);
		}
		
		if( m_State == State.TrainCrashed )
		{
			Vector3 p = m_GameStateGUIText.transform.localPosition;
			m_GameStateGUIText.transform.localPosition = new Vector3(p.x - m_GameStateGUITextOffsetOnTrainCrashed , p.y, p.z );
		}
		
		// Moves the headline, share icon, bonus label, score background scale and score block to
		// their puzzle places, then lets GameLogic lay out the collected letters under
		// m_GameStateGO.
		if( m_State == State.CollectedAllPuzzleRightOrder )
		{
			Vector3 localPos = m_GameStateGUIText.transform.localPosition;
			m_GameStateGUIText.transform.localPosition = new Vector3( m_PuzzleTextPosition.x, m_PuzzleTextPosition.y, localPos.z );
			
			localPos = m_FacebookGuiTexture.transform.localPosition;
			m_FacebookGuiTexture.transform.localPosition = new Vector3(  m_PuzzleFacebookIconPosition.x, m_PuzzleFacebookIconPosition.y, localPos.z );
			
			localPos = m_FacebookPostCoinBonusGO.transform.localPosition;
			m_FacebookPostCoinBonusGO.transform.localPosition = new Vector3(  m_PuzzleFacebookCoinBonusIconPosition.x, m_PuzzleFacebookCoinBonusIconPosition.y, localPos.z );
			
			localPos = m_FinalScoreBGTexture.transform.localScale;
			m_FinalScoreBGTexture.transform.localScale = new Vector3(  m_PuzzleBlueBg.x, m_PuzzleBlueBg.y, localPos.z );
			
			localPos = m_FinalScoreTransform.transform.localPosition;
			m_FinalScoreTransform.transform.localPosition = new Vector3(  m_PuzzleCoinScorePosition.x, m_PuzzleCoinScorePosition.y, localPos.z );
			
			m_GameLogic.MoveCollectedLettersTo(m_GameStateGO, m_PuzzleLettersPosition, m_PuzzleLettersSpaceBetweenEachLetter);
		}
		else if( m_State == State.CollectedAllPuzzleWrongOrder || m_State == State.NotCollectedAllPuzzle )
		{
			Vector3 localPos = m_GameStateGUIText.transform.localPosition;
			m_GameStateGUIText.transform.localPosition = new Vector3( m_PuzzleFailedTextPosition.x, m_PuzzleFailedTextPosition.y, localPos.z );
			
			m_GameLogic.MoveCollectedLettersTo(m_GameStateGO, m_PuzzleFailedLettersPosition, m_PuzzleLettersSpaceBetweenEachLetter);
		}
		
		bool isSpecialEndGameState = m_State == State.FoundSecretLevel;
		if( isSpecialEndGameState )
		{
			Vector3 localPos = m_FacebookGuiTexture.transform.localPosition;
			m_FacebookGuiTexture.transform.localPosition = new Vector3( localPos.x, m_FacebookYPositionOnSpecialEndGame, localPos.z );
		}
	}
	
	/// <summary>
	/// Toggles the star icons; the fourth to sixth are touched only on capitol city levels. When b
	/// is true and a list is given, it copies the first N passengers, N being the count, to the
	/// first N anchors. For example, a count of 2 copies passengerList[0] and [1] under the first
	/// two anchors. The list needs at least that many entries.
	/// </summary>
	private void ShowStarIcons( bool b, List<Passenger> passengerList)
	{
		m_Star1.guiTexture.enabled = b; 
		m_Star2.guiTexture.enabled = b; 
		m_Star3.guiTexture.enabled = b; 
		
		if( m_CurrentLevelIsCapLevel )
		{
			m_Star4.guiTexture.enabled = b; 
			m_Star5.guiTexture.enabled = b; 
			m_Star6.guiTexture.enabled = b; 
		}
		
		if(passengerList != null && b)
		{
			if( m_CurrentTotalPassengerCount >= 1 )
			{
				FixPassengerGO( (GameObject)Instantiate(passengerList[0].gameObject), m_Star1PassengerTransform );
			}
			if( m_CurrentTotalPassengerCount >= 2 )
			{
				FixPassengerGO( (GameObject)Instantiate(passengerList[1].gameObject), m_Star2PassengerTransform );
			}
			if( m_CurrentTotalPassengerCount >= 3 )
			{
				FixPassengerGO( (GameObject)Instantiate(passengerList[2].gameObject), m_Star3PassengerTransform );
			}
			if( m_CurrentTotalPassengerCount >= 4 )
			{
				FixPassengerGO( (GameObject)Instantiate(passengerList[3].gameObject), m_Star4PassengerTransform );
			}
			if( m_CurrentTotalPassengerCount >= 5 )
			{
				FixPassengerGO( (GameObject)Instantiate(passengerList[4].gameObject), m_Star5PassengerTransform );
			}
			if( m_CurrentTotalPassengerCount >= 6 )
			{
				FixPassengerGO( (GameObject)Instantiate(passengerList[5].gameObject), m_Star6PassengerTransform );
			}
		}
	}
	
	/// <summary>
	/// Turns a passenger copy into a display figure. It parents and resets the copy under the
	/// anchor and moves it to layer 11. It removes the look-at so the figure no longer turns toward
	/// a target, disables walking, tracks it for cleanup and starts it dancing.
	/// </summary>
	private void FixPassengerGO(GameObject go, Transform parentTr)
	{
		go.transform.parent = parentTr;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		ggUtils.SetLayer(go, 11, true);
		GameObject.Destroy( go.GetComponent<GenericLookAt>() );
		Passenger p = go.GetComponent<Passenger>();
		p.UnSetGenericLookAtComp();
		p.m_AllowWalking = false;
		m_SpawnedPassengers.Add(p);
		p.SetOnStartAnimStateToPlay(Passenger.State.Dancing);
	}
	
	/// <summary>
	/// The null checks skip copies that Unity has already destroyed, and the list is cleared so a
	/// second call does nothing.
	/// </summary>
	private void DestroyPassengers()
	{
		foreach(Passenger p in m_SpawnedPassengers)
		{
			if( p != null && p.gameObject != null)
			{
				Destroy(p.gameObject);
			}
		}
		m_SpawnedPassengers.Clear();
	}
	
	/// <summary>
	/// The three leaderboard rows are shown or hidden together.
	/// </summary>
	private void ShowLeaderboardUI(bool b)
	{
		m_UIsGold.gameObject.SetActiveRecursivelyOK(b);
		m_UIsSilver.gameObject.SetActiveRecursivelyOK(b);
		m_UIsBronze.gameObject.SetActiveRecursivelyOK(b);
	}
	
	/// <summary>
	/// Writes the score into the first GUIText found under m_UIsGold; UpdateSilver and UpdateBronze
	/// do the same for their rows.
	/// </summary>
	void UpdateGold( Texture2D tex, int bestScore )
	{
		m_ScorePicGold.texture = tex;
		m_UIsGold.GetComponentInChildren<GUIText>().text = bestScore.ToString();
	}
	
	void UpdateSilver( Texture2D tex, int bestScore )
	{
		m_ScorePicSilver.texture = tex;
		m_UIsSilver.GetComponentInChildren<GUIText>().text = bestScore.ToString();
	}
	
	void UpdateBronze( Texture2D tex, int bestScore )
	{
		m_ScorePicBronze.texture = tex;
		m_UIsBronze.GetComponentInChildren<GUIText>().text = bestScore.ToString();
	}
	
	/// <summary>
	/// Loads the local score list. When logged in it asks BirdcageManager for friends' scores, and
	/// OnRetrieveScores handles the reply. Otherwise it fills the rows now and takes the top score
	/// as the reference best. It does nothing if no GameLogic was found.
	/// </summary>
	void InitLeaderboardUI()
	{
		if(m_GameLogic == null)
		{
			return;
		}
		scoreInfos = GameApplication.GetLevelScoreInfosOnLevel(m_GameLogic.m_GlobalSettingsPrefab, 
																GameApplication.GetCurrentLevelName(), 
																false);
		
		if(FB.IsLoggedIn)
		{
			BirdcageManager.GetScoreForLevel( GameApplication.GetCurrentLevelName(), OnRetrieveScores, true);
		}
		else
		{
			UpdateGold(scoreInfos[0].tex, scoreInfos[0].bestScore);
			UpdateSilver(scoreInfos[1].tex, scoreInfos[1].bestScore);
			UpdateBronze(scoreInfos[2].tex, scoreInfos[2].bestScore);
			bestGGScore = scoreInfos[0].bestScore;
		}
	}
	
	/// <summary>
	/// Flags a run whose coins exceed twice the best leaderboard score, for example 250 against a
	/// best of 100; with no best score yet (0) nothing is flagged. bestScore is then replaced by
	/// this run's coins, whatever the stored best was.
	/// </summary>
	void UpdateLeaderboardUI()
	{
		bestScore = GameApplication.GetBestScoreOnCurrentLevel();
		if( bestGGScore > 0 && m_CurrentTotalCoinAmount >  (bestGGScore * 2) )
		{
			GameApplication.LogScoreError(m_CurrentTotalCoinAmount);
		}
		bestScore = m_CurrentTotalCoinAmount;
		
		EndUpdateLeaderboardUI();
	}
	
	/// <summary>
	/// Downloads a friend picture and caches it by id. The leaderboard reads it from the cache the
	/// next time it is drawn. A failed download is not cached, so it is tried again next time.
	/// </summary>
	IEnumerator GetFBProfilePicture(string fbUserId)
	{
		WWW url = new WWW("https://graph.facebook.com/" + fbUserId + "/picture?type=large");
		Texture2D textFb2 = new Texture2D(128,128,TextureFormat.DXT1,false);
		
		yield return url;
		if(url.error != null)
		{
			yield break;
		}
		url.LoadImageIntoTexture(textFb2);
		
		GameApplication.AddFacebookPic(fbUserId, textFb2);		
	}	
	
	/// <summary>
	/// bestGGScore is the top score known before this run; bestScore holds this run's coins for the
	/// player's own leaderboard entry.
	/// </summary>
	private int bestGGScore = 0;
	private int bestScore = 0;
	/// <summary>
	/// Written only by the share callback.
	/// </summary>
	protected Texture2D lastResponseTexture = null;
	protected string lastResponse = string.Empty;
	/// <summary>
	/// Appends one entry per friend, using the cached picture or null, and re-sorts with
	/// GameApplication.Compare. The top entry becomes the reference best. It then starts one
	/// picture download per friend with no cached picture. alreadyAdded keeps a friend listed twice
	/// from being fetched twice, and entries with an empty id never match.
	/// </summary>
	void OnRetrieveScores(List<BirdcageManager.FriendScoreInfos> fsi)
	{
		foreach(BirdcageManager.FriendScoreInfos fkinfos in fsi)
		{ 
			if( GameApplication.HasFacebookPic(fkinfos.fbID) )
			{
				scoreInfos.Add( new GameApplication.LevelScoreInfos(fkinfos.score, GameApplication.GetFacebookPic(fkinfos.fbID), fkinfos.fbID) );
			}
			else
			{
				scoreInfos.Add( new GameApplication.LevelScoreInfos(fkinfos.score, null, fkinfos.fbID) );
			}
		}
		
		scoreInfos.Sort(GameApplication.Compare);
		
		bestGGScore = scoreInfos[0].bestScore;
		
		List<string> alreadyAdded = new List<string>();
		
		foreach(BirdcageManager.FriendScoreInfos fkinfos in fsi)
		{ 
			if( !GameApplication.HasFacebookPic(fkinfos.fbID) )
			{
				for( int i = 0; i < scoreInfos.Count; ++ i)
				{
					GameApplication.LevelScoreInfos lsi = scoreInfos[i];
					if(lsi.facebookID != string.Empty && lsi.facebookID == fkinfos.fbID && !alreadyAdded.Contains( fkinfos.fbID ))
					{
						Debug.Log("Start GetFBProfilePicture for " + fkinfos.fbID);
						StartCoroutine(GetFBProfilePicture(fkinfos.fbID));
						alreadyAdded.Add(fkinfos.fbID);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Adds the player's own entry, with an empty id and the player's picture, and sorts. Rows with
	/// a friend id read the picture from the cache, which a download may have filled since. The row
	/// holding the player's picture object then blinks, checked gold first.
	/// </summary>
	private void EndUpdateLeaderboardUI()
	{
		Texture2D profilePictureTexture = GameApplication.GetPlayerFBProfilePic(m_GameLogic.m_GlobalSettingsPrefab);
		
		scoreInfos.Add( new GameApplication.LevelScoreInfos(bestScore, profilePictureTexture, string.Empty) );
		scoreInfos.Sort(GameApplication.Compare);
		
		if(scoreInfos[0].facebookID != string.Empty)
		{
			Texture2D pic = GameApplication.GetFacebookPic(scoreInfos[0].facebookID);
			UpdateGold(pic, scoreInfos[0].bestScore);
		}else{
			UpdateGold(scoreInfos[0].tex, scoreInfos[0].bestScore);
		}
		
		if(scoreInfos[1].facebookID != string.Empty)
		{
			Texture2D pic = GameApplication.GetFacebookPic(scoreInfos[1].facebookID);
			UpdateSilver(pic, scoreInfos[1].bestScore);
		}else{
			UpdateSilver(scoreInfos[1].tex, scoreInfos[1].bestScore);
		}
		
		if(scoreInfos[2].facebookID != string.Empty)
		{ 
			Texture2D pic = GameApplication.GetFacebookPic(scoreInfos[2].facebookID);
			UpdateBronze(pic, scoreInfos[2].bestScore);	
		}else{
			UpdateBronze(scoreInfos[2].tex, scoreInfos[2].bestScore);
		}
		
		if(scoreInfos[0].tex == profilePictureTexture)
		{
			StartCoroutine( BlinkText(m_ScoreGuiTextGold) );
		}
		else if(scoreInfos[1].tex == profilePictureTexture)
		{
			StartCoroutine( BlinkText(m_ScoreGuiTextSilver) );
		}
		else if(scoreInfos[2].tex == profilePictureTexture)
		{
			StartCoroutine( BlinkText(m_ScoreGuiTextBronze) );
		}
	}
	
	/// <summary>
	/// Five on-off cycles of 0.25 s each take 2.5 s, and the text is left visible at the end.
	/// </summary>
	IEnumerator BlinkText(GUIText txt)
	{
		float duration = 0.25f;
		for(int i = 0; i < 5; i++)
		{
			txt.enabled = true;
			yield return new WaitForSeconds( duration );
			txt.enabled = false;
			yield return new WaitForSeconds( duration );
		}
		txt.enabled = true;
	}
	
	/// <summary>
	/// Null until InitLeaderboardUI runs in Start; SetState and EndUpdateLeaderboardUI read the
	/// first three entries.
	/// </summary>
	private List<GameApplication.LevelScoreInfos> scoreInfos = null;
	
	// Use this for initialization
	void Start ()
	{
		m_GameLogic = (GameLogic)GameObject.FindObjectOfType(typeof(GameLogic));
		m_CurrentLevelIsCapLevel = GameApplication.IsCurrentLevelACapitolCityLevel();
		
		if( m_CurrentLevelIsCapLevel )
		{
			starsLayout = (EndGameUIStarsLayout)Instantiate(m_6StarsLayoutPrefab);
			starsLayout.SetGuiTextures(ref m_Star1, ref m_Star2, ref m_Star3, ref m_Star4, ref m_Star5, ref m_Star6);
			starsLayout.SetPassengerTransforms(ref m_Star1PassengerTransform,
				ref m_Star2PassengerTransform,
				ref m_Star3PassengerTransform,
				ref m_Star4PassengerTransform, 
				ref m_Star5PassengerTransform, 
				ref m_Star6PassengerTransform);
			starsLayout.transform.parent = this.transform;
		}
		else
		{
			starsLayout = (EndGameUIStarsLayout)Instantiate(m_3StarsLayoutPrefab);
			starsLayout.SetGuiTextures(ref m_Star1, ref m_Star2, ref m_Star3);
			starsLayout.SetPassengerTransforms(ref m_Star1PassengerTransform,
				ref m_Star2PassengerTransform,
				ref m_Star3PassengerTransform);
			starsLayout.transform.parent = this.transform;
		}
		
		ShowButtons(false);
		ShowStarIcons(false, null);
		m_CoinCountUI.Show(false);
		m_GameStateGUIText.enabled = false;
		
		m_FinalScoreGUIText.enabled		= false;
		m_FinalScoreCoinIcon.enabled	= false;
		m_FinalScoreBoarder.enabled		= false;
		m_FinalScoreBGTexture.enabled	= false;
		m_FacebookPostCoinBonusGO.gameObject.SetActiveRecursivelyOK(false);
		
		m_ScoreGuiTextGold.enabled		= false;
		m_ScoreGuiTextSilver.enabled	= false;
		m_ScoreGuiTextBronze.enabled	= false;
		
		InitLeaderboardUI();
		ShowLeaderboardUI(false);
		
		// Since 640/960 equals 1/1.5, iPhone4OldRatio is the same value as adjustedFactor. ratioY
		// therefore comes out as 1, apart from float rounding, and only x is scaled. At 960x640
		// both ratios are 1. At 1136x640, ratioX is about 1.183 and ratioY is 1.
		float iPhone4OldRatio = ((float)Screen.width / (float)960)  / ((float)Screen.height / (float)640);
		float currentRatio = (float)((float)Screen.width / (float)Screen.height);


		float baseScreenRatio = 1.5f;
		float adjustedFactor = currentRatio / baseScreenRatio;

		float ratioX = adjustedFactor;
		float ratioY = adjustedFactor / iPhone4OldRatio;		
		
		// World positions are multiplied, so anchors move away from or toward world x = 0 in
		// proportion. Start runs once, so this scaling is not compounded.
		m_Star1PassengerTransform.position = new Vector3(m_Star1PassengerTransform.position.x * ratioX, m_Star1PassengerTransform.position.y * ratioY, m_Star1PassengerTransform.position.z);
		m_Star2PassengerTransform.position = new Vector3(m_Star2PassengerTransform.position.x * ratioX, m_Star2PassengerTransform.position.y * ratioY, m_Star2PassengerTransform.position.z);
		m_Star3PassengerTransform.position = new Vector3(m_Star3PassengerTransform.position.x * ratioX, m_Star3PassengerTransform.position.y * ratioY, m_Star3PassengerTransform.position.z);

		if( m_CurrentLevelIsCapLevel )
		{
			m_Star4PassengerTransform.position = new Vector3(m_Star4PassengerTransform.position.x * ratioX, m_Star4PassengerTransform.position.y * ratioY, m_Star4PassengerTransform.position.z);
			m_Star5PassengerTransform.position = new Vector3(m_Star5PassengerTransform.position.x * ratioX, m_Star5PassengerTransform.position.y * ratioY, m_Star5PassengerTransform.position.z);
			m_Star6PassengerTransform.position = new Vector3(m_Star6PassengerTransform.position.x * ratioX, m_Star6PassengerTransform.position.y * ratioY, m_Star6PassengerTransform.position.z);
		}
	}
	
	/// <summary>
	/// The switch sets the headline by state, and default covers Lost. Only Won enables the coin
	/// widgets and starts the full tally; a right-order puzzle grants stars and starts the puzzle
	/// tally.
	/// </summary>
	private void UpdateGUIText()
	{
		m_GameStateGUIText.enabled = true;
		switch(m_State)
		{
		case State.Won:
		{
			// A perfect win means every star: 3, or 6 on capitol city levels.
			int currentStarCountMax = m_CurrentLevelIsCapLevel ? 6 : 3;
			if(m_CurrentTotalPassengerCount == currentStarCountMax)
			{
				m_PerfectGameWonLocString.UpdateGuiText( ref m_GameStateGUIText );
			}
			else
			{
				// The localized text is used as a format with count and maximum, e.g. 2 and 3.
				// Singular wording is patched only where the text contains the lowercase word
				// "passengers", so other wordings are left alone.
				m_GameStateGUIText.text = string.Format( m_GameWonLocString.UpdateGuiText( ref m_GameStateGUIText ), m_CurrentTotalPassengerCount, currentStarCountMax );
				if(m_CurrentTotalPassengerCount == 1)
				{
					m_GameStateGUIText.text = m_GameStateGUIText.text.Replace( "passengers", "passenger" );
				}
			}
		}break;
		
		case State.FoundSecretLevel:
		{
			m_FoundSecretLevelLocString.UpdateGuiText( ref m_GameStateGUIText );
		}
		break;	
		
		case State.CollectedAllPuzzleRightOrder:	
		{
			m_PuzzleLevelCollectedOKLocString.UpdateGuiText( ref m_GameStateGUIText );
		}
		break;		
		
		case State.CollectedAllPuzzleWrongOrder:	
		{
			m_PuzzleLevelCollectedWrongLocString.UpdateGuiText( ref m_GameStateGUIText );
		}
		break;		
		
		case State.NotCollectedAllPuzzle:	
		{
			m_PuzzleLevelNotCollectedLocString.UpdateGuiText( ref m_GameStateGUIText );
		}
		break;			
		
		case State.TrainCrashed:	
		{
			m_TrainCrashedLocString.UpdateGuiText( ref m_GameStateGUIText );
		}
		break;		

		default:
		{
			m_GameLostLocString.UpdateGuiText( ref m_GameStateGUIText );
		}
		break;
		}
		
		m_FinalScoreGUIText.enabled		= (m_State == State.Won);
		m_FinalScoreCoinIcon.enabled	= (m_State == State.Won);
		m_FinalScoreBoarder.enabled		= (m_State == State.Won);
		m_FinalScoreBGTexture.enabled	= true;
		
		if(m_State == State.Won)
		{
			StartCoroutine(UpdateFinalScore());
		}
		else if( WasPuzzleLevel() && m_State == State.CollectedAllPuzzleRightOrder )
		{
			m_FinalScoreGUIText.enabled		= false;
			m_FinalScoreCoinIcon.enabled	= false;
			m_FinalScoreBoarder.enabled		= false;
			
			m_StarCountWeHaveJustWon = m_StarCollectedPerPuzzleLevel;
			ComputeStarWon();
			
			StartCoroutine(UpdateFinalScore_PuzzleSpecialCase());
			
			if( !GameApplication.HasCurrentLevelBeenFinished() )
			{
				++GameApplication.MaxPuzzleSolved;
			}
			
			// A reward preview is placed under the headline object only when a treasure came with
			// the puzzle.
			if( m_CollectedTreasure != null )
			{
				GameObject go = (GameObject)Instantiate(m_PuzzleRewardPrefab);
				go.transform.parent = m_GameStateGO;
				go.transform.localPosition = m_PuzzleRewardPosition;
				SetPuzzleRewardStuff(go);
			}
		}
	}
	
	/// <summary>
	/// The treasure message is formatted with its quantity as {0}, and the preview shows the
	/// treasure's icon.
	/// </summary>
	private void SetPuzzleRewardStuff(GameObject go)
	{
		GUIText txt = go.GetComponentInChildren<GUIText>();
		txt.text = string.Format(m_CollectedTreasure.m_CongratulationsMsg.UpdateGuiText(ref txt), m_CollectedTreasure.m_Quantity);
		GUITexture tex = go.GetComponentInChildren<GUITexture>();
		tex.texture = m_CollectedTreasure.m_Icon;
	}
	
	/// <summary>
	/// Stores stars only when they beat the stored count. The global total grows by the difference
	/// unless the level was purchased. For example, with 1 stored and 3 won, the level stores 3 and
	/// the total grows by 2. A stored count below 0 counts as 0.
	/// </summary>
	private void ComputeStarWon()
	{
		int starCountBeforeInGameProcess = GameApplication.CurrentLevelStarCount;
		if( m_StarCountWeHaveJustWon > starCountBeforeInGameProcess )
		{
			GameApplication.CurrentLevelStarCount = m_StarCountWeHaveJustWon;
			
			if( !GameApplication.HasCurrentLevelHasBeenPurchased() )
			{
				// this cost us additional star countings
				m_TotalStarCount = GameApplication.StarCount;
				m_TotalStarCount += m_StarCountWeHaveJustWon - Mathf.Max(0,starCountBeforeInGameProcess);
				GameApplication.StarCount = m_TotalStarCount;
			}
		}
	}
	
	private void UpdateFinalScoreGUIText()
	{
		m_FinalScoreGUIText.guiText.text = m_CurrentTotalCoinAmount.ToString();
	}
	
	private void UpdateTotalCoinGUIText(int i)
	{
		m_CoinCountUI.m_GuiText.text = i.ToString();
	}	
	
	/// <summary>
	/// Counts ic down on otherGuiText while adding (ic - shown) × multiplier to the running total.
	/// For example, with ic 10, multiplier 5 and a starting total of 20, the total is 50 when the
	/// label shows 4, and 70 at the end. With ic at 0 or below the loop is skipped and only the
	/// final lines run.
	/// </summary>
	IEnumerator AnimGuiTexts(float speed, int ic, int multiplier, GUIText otherGuiText)
	{
		// Counting
		int prevCurrentTotalCoinAmount = m_CurrentTotalCoinAmount;
		
		float fc = (float)ic;
		// Each frame removes step × fixedDeltaTime, so a count takes about speed / fixedDeltaTime
		// frames whatever its size.
		float step = fc/speed; // in a second
		
		while(fc > 0)
		{
			fc -= (step * Time.fixedDeltaTime);
			
			int nic = (int)(fc);
			otherGuiText.text = nic.ToString();
			
			m_CurrentTotalCoinAmount = prevCurrentTotalCoinAmount + (ic - nic) * multiplier;
			
			UpdateFinalScoreGUIText();
			
			yield return new WaitForEndOfFrame();
		}
		
		otherGuiText.text = "0";
		
		m_CurrentTotalCoinAmount = prevCurrentTotalCoinAmount + ic * multiplier;
		UpdateFinalScoreGUIText();
	}
	
	/// <summary>
	/// Counts the coin counter from fromValue up to toValue. If toValue is not above fromValue, it
	/// just shows toValue.
	/// </summary>
	IEnumerator AnimCoinTotalGuiText(float speed, int fromValue, int toValue)
	{
		// Counting
		int ic = toValue - fromValue;
		float fc = (float)ic;
		float step = fc/speed; // in a second
		
		while(fc > 0)
		{
			fc -= (step * Time.fixedDeltaTime);
			
			int nic = (int)(fc);
			UpdateTotalCoinGUIText(toValue - nic);
			
			yield return new WaitForEndOfFrame();
		}
		
		UpdateTotalCoinGUIText(toValue);
	}
	
	/// <summary>
	/// Order of a win: level coins, then wood and time left converted at their rates, then the total
	/// counter, then any reward, then buttons, stars, save and leaderboard.
	/// </summary>
	IEnumerator UpdateFinalScore()
	{
		// Zeroed so the stages below build the total from scratch.
		m_CurrentTotalCoinAmount = 0; // this will be computed now...
		yield return StartCoroutine( AnimGuiTexts(m_UpdateFinalScoreAnimDurationPerCoin, 
												m_Score.GetCurrentCoinAmount(),
												1,
												m_Score.m_GuiText) );
		
		if(m_WoodToCoinConversionRate > 0)
		{
			yield return StartCoroutine( AnimGuiTexts(m_UpdateFinalScoreAnimDurationPerCoin, 
													m_WoodStock.GetCurrent(),
													m_WoodToCoinConversionRate,
													m_WoodStock.m_GuiText) );
		}
		
		if(m_TimeToCoinConversionRate > 0)
		{
			yield return StartCoroutine( AnimGuiTexts(m_UpdateFinalScoreAnimDurationPerCoin, 
													m_Timer.GetRemainingTime(),
													m_TimeToCoinConversionRate,
													m_Timer.guiText) );
		}

		// The on-screen counter rises from the saved coin total by this level's coins.
		yield return StartCoroutine( AnimCoinTotalGuiText(m_UpdateFinalScoreAnimDurationPerCoin, 
												m_CoinCountUI.GetTotalCoinCount(),
												(m_CoinCountUI.GetTotalCoinCount() + m_CurrentTotalCoinAmount) ));
		
		// Set, not added: the saved total plus this level's coins.
		GameApplication.CoinScore = m_CoinCountUI.GetTotalCoinCount() + m_CurrentTotalCoinAmount;
		
		// Only one reward is shown, and a treasure wins over a special passenger.
		if( m_CollectedTreasure != null)
		{
			GameApplication.MaxTreasureCollected++;
			yield return StartCoroutine( ShowCollectedTreasure(0.0f) );
		}
		else if( m_CollectedSpecialPassenger != null )
		{
			yield return StartCoroutine( ShowCollectedSpecialPassenger(0.0f) );
		}

		ShowButtons(true);
		
		// By now Update has set m_StarCountWeHaveJustWon, since the tally above spans several
		// frames.
		ComputeStarWon();
		m_CoinCountUI.Save();
		
		// Comes after the coin save, so the leaderboard sees this run's coins.
		UpdateLeaderboardUI();
		
		// The per-level coin record only ever rises.
		if( m_CurrentTotalCoinAmount > GameApplication.CurrentLevelCoinScore)
		{
			GameApplication.CurrentLevelCoinScore = m_CurrentTotalCoinAmount;	
		}
		
		GameApplication.LogHowManyCoinsWeHaveJustCollected(m_CurrentTotalCoinAmount);
		
		// Written again after ComputeStarWon. Both setters store only a rise, so neither this run's
		// lower count nor m_TotalStarCount left at 0 (no new stars, or a purchased level) lowers them.
		GameApplication.CurrentLevelStarCount = m_StarCountWeHaveJustWon;
		GameApplication.MaxCoinScore = GameApplication.CoinScore;
		GameApplication.StarCount = m_TotalStarCount;
		GameApplication.MaxPassengerCollected += m_CurrentTotalPassengerCount;
	}
	
	/// <summary>
	/// Like UpdateFinalScore but without the time step, the special passenger, the save and the
	/// leaderboard. Stars were already granted in UpdateGUIText.
	/// </summary>
	IEnumerator UpdateFinalScore_PuzzleSpecialCase()
	{
		m_CurrentTotalCoinAmount = 0; // this will be computed now...
		yield return StartCoroutine( AnimGuiTexts(m_UpdateFinalScoreAnimDurationPerCoin, 
												m_Score.GetCurrentCoinAmount(),
												1,
												m_Score.m_GuiText) );
		
		if(m_WoodToCoinConversionRate > 0)
		{
			yield return StartCoroutine( AnimGuiTexts(m_UpdateFinalScoreAnimDurationPerCoin, 
													m_WoodStock.GetCurrent(),
													m_WoodToCoinConversionRate,
													m_WoodStock.m_GuiText) );
		}

		yield return StartCoroutine( AnimCoinTotalGuiText(m_UpdateFinalScoreAnimDurationPerCoin, 
												m_CoinCountUI.GetTotalCoinCount(),
												(m_CoinCountUI.GetTotalCoinCount() + m_CurrentTotalCoinAmount) ));
		
		// Added, not set: the buttons are already up here, so a share bonus may have come first.
		GameApplication.CoinScore += m_CurrentTotalCoinAmount;
		
		if( m_CollectedTreasure != null)
		{
			GameApplication.MaxTreasureCollected++;
			yield return StartCoroutine( ShowCollectedTreasure(0.0f) );
		}
	}
	
	/// <summary>
	/// Fills the reward message and slides the end screen off. It destroys the star layout and
	/// plays the treasure prefab's animation. It then applies the reward, animates any coin gain
	/// and brings the buttons back with sharing still off.
	/// </summary>
	IEnumerator ShowCollectedTreasure(float waitTime)
	{
		if(waitTime > 0.0f)
		{
			yield return new WaitForSeconds(waitTime);
		}
		
		int coinCountToAdd = 0;
		
		m_CollectedTreasure.m_CongratulationsMsg.UpdateGuiText(ref m_TreasureEndGameUI.m_RewardText);
		m_TreasureEndGameUI.m_RewardIcon.texture = m_CollectedTreasure.m_Icon;
		// Coin and rewind messages take only the quantity; train and worker messages also take the
		// resource name as {1}.
		if( m_CollectedTreasure.IsCoinOrRewind() )
		{
			m_TreasureEndGameUI.m_RewardText.text = string.Format(m_TreasureEndGameUI.m_RewardText.text,
												m_CollectedTreasure.m_Quantity);
		}else
		{
			string resourceName = m_CollectedTreasure.GetTrainOrWorkerName();
			m_TreasureEndGameUI.m_RewardText.text = string.Format(m_TreasureEndGameUI.m_RewardText.text,
												m_CollectedTreasure.m_Quantity,
												resourceName);
		}
		
		m_FacebookGuiDelegate.m_CanUpdate = false;
		m_FacebookGuiTexture.enabled = false;
		
		// On puzzle levels the treasure icon is hidden and the congratulations line uses the
		// puzzle reward text.
		if( WasPuzzleLevel() )
		{
			m_TreasureEndGameUI.m_TreasureIcon.enabled = false;
			m_PuzzleLevelRewardLocString.UpdateGuiText(ref m_TreasureEndGameUI.m_CongratsText);
		}
		
		float duration = m_CollectedTreasureEaseDuration;
		// The move is relative, so m_GameStateGO ends one unit right of where it started.
		HOTween.To(m_GameStateGO,
				duration, 
				new TweenParms()
				.Prop("position", new Vector3(1.0f, 0.0f, 0.0f), true)
				.Ease(m_CollectedTreasureEaseType) 
				);
		
		yield return new WaitForSeconds(duration);
		
		Destroy(starsLayout.gameObject);
		starsLayout = null;
		
		EndGameUIShowTreasure endGameUIShowTreasure = (EndGameUIShowTreasure)Instantiate(m_EndGameUIShowTreasurePrefab);
		endGameUIShowTreasure.m_RewardText.text = m_TreasureEndGameUI.m_RewardText.text;
		endGameUIShowTreasure.m_QuadRenderer.material.mainTexture = m_TreasureEndGameUI.m_RewardIcon.texture;
		
		float tda = endGameUIShowTreasure.GetTotalAnimDuration();
		
		yield return new WaitForSeconds(tda);
		
		// Marks the treasure as collected only after the animation has finished.
		GameApplication.SetTreasureCollected( GameApplication.GetCurrentLevelName() );
		// Train and worker packs add to the stored count for the type found in the global
		// settings. Types other than these four change nothing.
		switch(m_CollectedTreasure.m_Type)
		{
			case Treasure.eType.REWIND_PACK:
			{
				GameApplication.RewindCount += m_CollectedTreasure.m_Quantity;
			}
			break;
			case Treasure.eType.COIN_PACK:
			{
				coinCountToAdd = m_CollectedTreasure.m_Quantity;
			}
			break;
			case Treasure.eType.TRAIN_PACK: 
			{
				GameLogicGlobalSettings.TrainDesc td = m_GameLogic.m_GlobalSettingsPrefab.FindTrainDesc(m_CollectedTreasure.m_TrainPrefab);
				int treasureCount = GameApplication.GetTrainCount(td.GetTypeAsString());
				GameApplication.SetTrainCount(td.GetTypeAsString(), treasureCount + m_CollectedTreasure.m_Quantity);
			}
			break;
			case Treasure.eType.WORKER_PACK: 
			{
				GameLogicGlobalSettings.WorkerDesc wd = m_GameLogic.m_GlobalSettingsPrefab.FindWorkerDesc(m_CollectedTreasure.m_WorkerPrefab);
				int treasureCount = GameApplication.GetWorkerCount(wd.GetTypeAsString());
				GameApplication.SetWorkerCount(wd.GetTypeAsString(), treasureCount + m_CollectedTreasure.m_Quantity);
			}
			break;
		}
		
		// Only coin packs reach this step. The saved total rises first, then the counter animates
		// from its total to total plus the quantity.
		if(coinCountToAdd != 0)
		{
			m_CoinCountUI.Reset();
			
			GameApplication.CoinScore += coinCountToAdd;
			
			yield return StartCoroutine( AnimCoinTotalGuiText(m_UpdateFinalScoreAnimDurationPerCoin, 
													m_CoinCountUI.GetTotalCoinCount(),
													(m_CoinCountUI.GetTotalCoinCount() + coinCountToAdd) ));
		}
		
		// ShowButtons re-enables sharing when logged in, so it is turned off again right after.
		ShowButtons(true);
		m_FacebookGuiDelegate.m_CanUpdate = false;
		m_FacebookGuiTexture.enabled = false;
	}
	
	/// <summary>
	/// Same slide and reward flow as ShowCollectedTreasure, but the reward comes from GameLogic's
	/// special passenger details. The collected passenger object itself, not a copy, is moved into
	/// the prefab and put on the prefab's layer. It uses the same treasure-collected flag for the
	/// level.
	/// </summary>
	IEnumerator ShowCollectedSpecialPassenger(float waitTime)
	{
		if(waitTime > 0.0f)
		{
			yield return new WaitForSeconds(waitTime);
		}
		
		int coinCountToAdd = 0;
		
		m_FacebookGuiDelegate.m_CanUpdate = false;
		m_FacebookGuiTexture.enabled = false;

		float duration = m_CollectedTreasureEaseDuration;
		HOTween.To(m_GameStateGO,
				duration, 
				new TweenParms()
				.Prop("position", new Vector3(1.0f, 0.0f, 0.0f), true)
				.Ease(m_CollectedTreasureEaseType) 
				);
		
		yield return new WaitForSeconds(duration);
		
		Destroy(starsLayout.gameObject);
		starsLayout = null;
		m_GameLogic.ShowScore(false);
		m_GameLogic.ShowWoodStock(false);
		
		EndGameUIShowSpecialPassenger endGameUIShowSpecialPassenger = (EndGameUIShowSpecialPassenger)Instantiate(m_EndGameUIShowSpecialPassengerPrefab);
		GameLogicGlobalSettings.SpecialPassengerDetails passengerDetails = m_GameLogic.GetSpecialPassengerDetails();
		Treasure passengerTreasure = passengerDetails.m_Reward;
		passengerTreasure.m_CongratulationsMsg.UpdateGuiText(ref endGameUIShowSpecialPassenger.m_RewardText);
		endGameUIShowSpecialPassenger.m_QuadRenderer.material.mainTexture = passengerTreasure.m_Icon;
		if( passengerTreasure.IsCoinOrRewind() )
		{
			endGameUIShowSpecialPassenger.m_RewardText.text = string.Format(endGameUIShowSpecialPassenger.m_RewardText.text,
												passengerTreasure.m_Quantity);
		}else
		{
			string resourceName = passengerTreasure.GetTrainOrWorkerName();
			endGameUIShowSpecialPassenger.m_RewardText.text = string.Format(endGameUIShowSpecialPassenger.m_RewardText.text,
												passengerTreasure.m_Quantity,
												resourceName);
		}
		endGameUIShowSpecialPassenger.m_SpecialPassengerDesc.text = passengerDetails.m_Desc;
		
		GameObject passGO = m_CollectedSpecialPassenger.gameObject;
		passGO.transform.parent = endGameUIShowSpecialPassenger.m_SpecialPassengerTransform;
		passGO.transform.localPosition = Vector3.zero;
		passGO.transform.localRotation = Quaternion.identity;
		passGO.transform.localScale = Vector3.one;
		Destroy(passGO.transform.GetComponentInChildren<GenericLookAt>());
		ggUtils.SetLayer(passGO, endGameUIShowSpecialPassenger.m_LayerForPassenger, true);
		
		GameApplication.SetTreasureCollected( GameApplication.GetCurrentLevelName() );
		switch(passengerTreasure.m_Type)
		{
			case Treasure.eType.REWIND_PACK:
			{
				GameApplication.RewindCount += passengerTreasure.m_Quantity;
			}
			break;
			case Treasure.eType.COIN_PACK:
			{
				coinCountToAdd = passengerTreasure.m_Quantity;
			}
			break;
			case Treasure.eType.TRAIN_PACK: 
			{
				GameLogicGlobalSettings.TrainDesc td = m_GameLogic.m_GlobalSettingsPrefab.FindTrainDesc(passengerTreasure.m_TrainPrefab);
				int treasureCount = GameApplication.GetTrainCount(td.GetTypeAsString());
				GameApplication.SetTrainCount(td.GetTypeAsString(), treasureCount + passengerTreasure.m_Quantity);
			}
			break;
			case Treasure.eType.WORKER_PACK: 
			{
				GameLogicGlobalSettings.WorkerDesc wd = m_GameLogic.m_GlobalSettingsPrefab.FindWorkerDesc(passengerTreasure.m_WorkerPrefab);
				int treasureCount = GameApplication.GetWorkerCount(wd.GetTypeAsString());
				GameApplication.SetWorkerCount(wd.GetTypeAsString(), treasureCount + passengerTreasure.m_Quantity);
			}
			break;
		}
		
		if(coinCountToAdd != 0)
		{
			m_CoinCountUI.Reset();
			
			GameApplication.CoinScore += coinCountToAdd;
			
			yield return StartCoroutine( AnimCoinTotalGuiText(m_UpdateFinalScoreAnimDurationPerCoin, 
													m_CoinCountUI.GetTotalCoinCount(),
													(m_CoinCountUI.GetTotalCoinCount() + coinCountToAdd) ));
		}
		
		ShowButtons(true);
		m_FacebookGuiDelegate.m_CanUpdate = false;
		m_FacebookGuiTexture.enabled = false;
	}
	

	/// <summary>
	/// A one-shot flag, so stars and their sound are applied only once per screen.
	/// </summary>
	private bool updateStars = true;
	/// <summary>
	/// Waits until SetState has set an outcome, then sets the star count (non-puzzle levels) and
	/// paints the stars once.
	/// </summary>
	void Update()
	{
		if( m_State == State.None)
		{
			return;
		}
		
		if( updateStars )
		{
			if( WasPuzzleLevel() )
			{
				// Done elsewhere
			}
			else
			{
				UsePassengerForStarsReward();
			}
			ShowStarsFromStarCount();
			updateStars = false;
		}
	}
	
	private void UsePassengerForStarsReward()
	{
		m_StarCountWeHaveJustWon = m_CurrentTotalPassengerCount;
	}
	
	/// <summary>
	/// Each star shows OK if it was earned in this run. Otherwise it shows the previous-run texture
	/// if the stored count reaches it, or the failed texture. For example, with 1 won and 2 stored,
	/// the stars show OK, previous and failed. The sound uses half the count on 6-star levels, so 6
	/// plays the three-star sound and 1 plays nothing.
	/// </summary>
	private void ShowStarsFromStarCount()
	{
		int starCountBeforeInGameProcess = GameApplication.CurrentLevelStarCount;
		
		m_Star1.guiTexture.texture = (m_StarCountWeHaveJustWon >= 1) ?  m_StarOK : ((starCountBeforeInGameProcess >= 1) ? m_StarFailedButOKFromPreviousRun : m_StarFailed );
		m_Star2.guiTexture.texture = (m_StarCountWeHaveJustWon >= 2) ? m_StarOK :  ((starCountBeforeInGameProcess >= 2) ? m_StarFailedButOKFromPreviousRun : m_StarFailed );
		m_Star3.guiTexture.texture = (m_StarCountWeHaveJustWon >= 3) ? m_StarOK :  ((starCountBeforeInGameProcess >= 3) ? m_StarFailedButOKFromPreviousRun : m_StarFailed );
		
		if( m_CurrentLevelIsCapLevel )
		{
			m_Star4.guiTexture.texture = (m_StarCountWeHaveJustWon >= 4) ? m_StarOK : ((starCountBeforeInGameProcess >= 4) ? m_StarFailedButOKFromPreviousRun : m_StarFailed ) ;
			m_Star5.guiTexture.texture = (m_StarCountWeHaveJustWon >= 5) ? m_StarOK : ((starCountBeforeInGameProcess >= 5) ? m_StarFailedButOKFromPreviousRun : m_StarFailed );
			m_Star6.guiTexture.texture = (m_StarCountWeHaveJustWon >= 6) ? m_StarOK : ((starCountBeforeInGameProcess >= 6) ? m_StarFailedButOKFromPreviousRun : m_StarFailed );
		}
		
		// Sounds !
		int tmp = m_CurrentLevelIsCapLevel ? (m_StarCountWeHaveJustWon / 2) : m_StarCountWeHaveJustWon;
		if(  tmp == 1 )
		{
			ggAudioManager.Instance.Play(m_SoundFxOneStar, ggAudioManager.eAudioType.SoundFX);
		}
		else if(tmp == 2)
		{
			ggAudioManager.Instance.Play(m_SoundFxTwoStars, ggAudioManager.eAudioType.SoundFX);
		}
		else if(tmp == 3)
		{
			ggAudioManager.Instance.Play(m_SoundFxThreeStars, ggAudioManager.eAudioType.SoundFX);
		}
	}
	
	void TryAgain(int idx, GameObject go)
	{
		GameApplication.LoadCurrentLevel(true);
	}
	
	/// <summary>
	/// Deactivates everything under this object, then reactivates the object itself, so
	/// StartCoroutine can still be called on it afterwards.
	/// </summary>
	void HideAll()
	{
		gameObject.SetActiveRecursivelyOK(false);
		gameObject.SetActive(true);
	}
	
	void HideStars()
	{
		m_Star1.enabled = false;
		m_Star2.enabled = false;
		m_Star3.enabled = false;

		if( m_CurrentLevelIsCapLevel )
		{
			m_Star4.enabled = false;
			m_Star5.enabled = false;
			m_Star6.enabled = false;
		}
	}
	
	void HidePassengers()
	{
		m_Star1PassengerTransform.gameObject.SetActiveRecursivelyOK(false);
		m_Star2PassengerTransform.gameObject.SetActiveRecursivelyOK(false);
		m_Star3PassengerTransform.gameObject.SetActiveRecursivelyOK(false);

		if( m_CurrentLevelIsCapLevel )
		{
			m_Star4PassengerTransform.gameObject.SetActiveRecursivelyOK(false);
			m_Star5PassengerTransform.gameObject.SetActiveRecursivelyOK(false);
			m_Star6PassengerTransform.gameObject.SetActiveRecursivelyOK(false);
		}
	}
	
	/// <summary>
	/// Clears restart data, reports the stop, removes passenger copies and hides the screen. It
	/// then shows the loading popup and loads the world map after that popup's wait time.
	/// </summary>
	void StopPlaying(int idx, GameObject go)
	{		
		GameApplication.UnSetAllSmartRestartStuff();
		GameApplication.SetGameStateOnCurrentLevel(GameApplication.GameState.Stopped, "Stopped", 0);
		DestroyPassengers();
		
		HideAll();
		
		int loadingTipLength = m_GameLogic.SpawnLoadingPopup();

		StartCoroutine( LoadCurrentWorldMapCo(loadingTipLength) );
	}
	
	/// <summary>
	/// Picks the share message by outcome, formatted with the scene index minus 2. A win with a
	/// treasure uses the treasure message; otherwise the passenger count 1 to 6 picks one. Any
	/// other case leaves the text empty before the tag suffix is added.
	/// </summary>
	private void FinishPostGameStatusToFacebook()
	{
		string text = string.Empty;
		
		if(m_State == State.FoundSecretLevel)
		{
			text = string.Format(m_FacebookMsgFoundSecretLevel.Get(), Application.loadedLevel-2);
		}
		else if(m_State == State.CollectedAllPuzzleRightOrder)
		{
			text = string.Format(m_FacebookMsgPuzzleLevel.Get(), Application.loadedLevel-2);
		}
		else if(m_State == State.Won)
		{
			if(m_CollectedTreasure != null)
			{
				text = string.Format(m_FacebookMsgFoundSecretTreasure.Get(), Application.loadedLevel-2);
			}
			else
			{
				switch(m_CurrentTotalPassengerCount)
				{
				case 1:
				{
					text = string.Format(m_FacebookMsgDefaultLevel_1star.Get(), Application.loadedLevel-2);
				}
				break;
					
				case 2:
				{
					text = string.Format(m_FacebookMsgDefaultLevel_2stars.Get(), Application.loadedLevel-2);
				}
				break;
					
				case 3:
				{
					text = string.Format(m_FacebookMsgDefaultLevel_3stars.Get(), Application.loadedLevel-2);
				}
				break;		
						
				case 4:
				{
					text = string.Format(m_FacebookMsgDefaultLevel_4stars.Get(), Application.loadedLevel-2);
				}
				break;
					
				case 5:
				{
					text = string.Format(m_FacebookMsgDefaultLevel_5stars.Get(), Application.loadedLevel-2);
				}
				break;
					
				case 6:
				{
					text = string.Format(m_FacebookMsgDefaultLevel_6stars.Get(), Application.loadedLevel-2);
				}
				break;
				}
			}
		}
		
		text += " #locoloco #garoogames";
		Debug.Log("Posting to Facebook: " + text);
		
		string link = GameApplication.GetIxronorGamesSmartURL();
		string linkName = "I love Loco Loco!";
		string ppic = GameApplication.GetLocoLocoPicUrl();
		string desc = text;
		// Posts to the feed; FinishPostGameStatusToFacebookCallback handles the result.
		FB.Feed(
            toId: "",
            link: link,
            linkName: linkName,
            linkCaption: "",
            linkDescription: desc,
            picture: ppic,
			mediaSource: "",
			actionName: "",
			actionLink: "",
			reference: "",
            properties: null,
            callback: FinishPostGameStatusToFacebookCallback);
	}
	
	/// <summary>
	/// Errors and empty responses return without a bonus. A response containing "canceled" in any
	/// letter case counts as cancelled. Otherwise the share is recorded under a key such as "Won3".
	/// The coin bonus is paid only while its label is active, then sharing is hidden so it pays
	/// once per screen.
	/// </summary>
	protected void FinishPostGameStatusToFacebookCallback (FBResult result) {
        lastResponseTexture = null;

        if (!string.IsNullOrEmpty(result.Error)) {
            lastResponse = "Error Response:\n" + result.Error;
            return;
        } else if (!string.IsNullOrEmpty(result.Text)) {
            lastResponse = "Success Response:\n" + result.Text;
        } else {
            lastResponse = "Empty Response\n";
            return;
        }
		
		// user canceled
		if(lastResponse.ToLower().Contains("canceled"))
		{
			return;
		}
		
		string menu = m_State.ToString();
		if(m_State == State.Won)
		{
			menu += m_CurrentTotalPassengerCount.ToString();
		}
		
		GameApplication.HaveJustSharedOnFB(menu);
		
		if( m_FacebookPostCoinBonusGO.gameObject.activeSelf )
		{
			GameApplication.CoinScore += m_GameLogic.m_GlobalSettingsPrefab.m_CoinBonusWhenPostToFacebook;
			UpdateTotalCoinGUIText( GameApplication.CoinScore );
		}
		m_FacebookPostCoinBonusGO.gameObject.SetActiveRecursivelyOK(false);
		m_FacebookGuiTexture.enabled = false;
		m_FacebookGuiDelegate.m_CanUpdate = false;
	}
	
	/// <summary>
	/// Touch handler; without a login it only logs and posts nothing.
	/// </summary>
	void PostGameStatusToFacebook(int idx, GameObject go)
	{
		Debug.Log( "PostGameStatusToFacebook" ); 
		if( !FB.IsLoggedIn )
		{
			Debug.Log( "Not logged in ! TODO !!" ); 
		}
		else
		{
			FinishPostGameStatusToFacebook();
		}
	}
	
	/// <summary>
	/// Waits for the time GameApplication allows for the loading tip before loading the world map.
	/// </summary>
	IEnumerator LoadCurrentWorldMapCo( int loadingTipLength )
	{
		yield return new WaitForSeconds(GameApplication.GetTimeWasterOnLoadingScreen(loadingTipLength));
		GameApplication.LoadCurrentWorldMap();
	}
	
	/// <summary>
	/// Same exit sequence as StopPlaying without reporting a stop, ending in the next level.
	/// </summary>
	void NextLevel(int idx, GameObject go)
	{
		GameApplication.UnSetAllSmartRestartStuff();
		DestroyPassengers();
		HideAll();
		
		int loadingTipLength = m_GameLogic.SpawnLoadingPopup();

		StartCoroutine( LoadNextLevelCo(loadingTipLength) );
	}
	
	IEnumerator LoadNextLevelCo(int loadingTipLength)
	{
		yield return new WaitForSeconds(GameApplication.GetTimeWasterOnLoadingScreen(loadingTipLength));
		GameApplication.LoadNextLevel();
	}
	
	/// <summary>
	/// Stores the wood conversion rate and stock read by the tally; a rate of 0 skips the wood
	/// step.
	/// </summary>
	public void InitWood(int a_WoodToCoinConversionRate, WoodStock a_WoodStock)
	{
		m_WoodToCoinConversionRate = a_WoodToCoinConversionRate;
		m_WoodStock = a_WoodStock;
	}
		
	/// <summary>
	/// Stores the time conversion rate and timer read by the win tally; a rate of 0 skips the time
	/// step.
	/// </summary>
	public void InitTimer(int a_TimeToCoinConversionRate, Timer a_Timer)
	{
		m_TimeToCoinConversionRate = a_TimeToCoinConversionRate;
		m_Timer = a_Timer;
	}
	
	private void UpdateTotalCoinAmount()
	{
	}
	
	void FixedUpdate()
	{
		// Escape acts only while the Stop button is visible, so it cannot quit during the tally or
		// a secret level find, nor again once HideAll has hidden it for a load.
		if(m_StopGuiTexture.enabled && m_StopGuiTexture.gameObject.activeInHierarchy && Input.GetKeyDown(KeyCode.Escape))
		{
			StopPlaying(0, null);
		}
	}
}
