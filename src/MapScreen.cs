/*
 * Builds and drives the world map. On Awake it walks the ordered level list and finds the first
 * level the player cannot yet enter. It sets each icon open or locked, lays dotted paths between
 * neighbours and records each link in GameApplication's level graph, then does the same for secret
 * levels. FixedUpdate turns one-finger vertical drags into camera scrolling, a quick fling into an
 * eased tween, and a short tap into CheckLevelSelection, which opens a pre-level panel on the
 * first tap and loads the level on a second tap of the same icon. Panel scores come from local
 * high scores, merged with friend scores and downloaded pictures when FB.IsLoggedIn. A locked
 * level with an unlock key offers a purchase popup whose success grants stars, marks levels
 * purchased and reloads the map.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Prime31;

public class MapScreen : MonoBehaviour
{
	#region Map Screen level details

	/// <summary>
	/// Inspector-edited record for one map icon. The MapScreenLevel link is filled in during Awake,
	/// so ShowText, Unlock and UnHideSecretLevel depend on Awake having found that component first.
	/// </summary>
	[Serializable]
	public class LevelDetails
	{
		public Transform m_TransformOnMap;
		public Transform m_ParentLevelTransformOnMap;
		public string m_SceneName;
		public string m_SceneDescription;
		public bool m_ContainSecretTunnel;
		public Transform m_SecretLevelTransform;
		public int m_StarCountNeeded;
		/// <summary>
		/// Empty means the level has no purchase path. Awake clears it once GameApplication reports
		/// that key's section unlocked, and at the same time drops the star requirement to zero.
		/// </summary>
		public string m_UnlockIapKey = string.Empty;
		public string m_SecretLevelName = string.Empty;
		/// <summary>
		/// These three values are passed on to GameApplication.AddMapScreenLevelGraphEntry as the
		/// gold, silver and bronze values.
		/// </summary>
		public int m_GoldScore = 30;
		public int m_SilverScore = 20;
		public int m_BronzeScore = 10;

		private MapScreenLevel m_MapScreenLevel;

		public LevelDetails(string name, string desc)
		{
			m_SceneName = name;
			m_SceneDescription = desc;
		}

		/// <summary>
		/// Copies positions, names, star requirement and the three score values only. The
		/// secret-tunnel fields, unlock key, secret level name and MapScreenLevel link keep their
		/// defaults.
		/// </summary>
		public LevelDetails(LevelDetails other)
		{
			m_TransformOnMap = other.m_TransformOnMap;
			m_ParentLevelTransformOnMap = other.m_ParentLevelTransformOnMap;
			m_SceneName = other.m_SceneName;
			m_SceneDescription = other.m_SceneDescription;
			m_StarCountNeeded = other.m_StarCountNeeded;
			m_GoldScore = other.m_GoldScore;
			m_SilverScore = other.m_SilverScore;
			m_BronzeScore = other.m_BronzeScore;

		}

		public void HideMe()
		{
			Destroy(m_TransformOnMap.gameObject);
		}

		public void ShowText(bool b)
		{
			m_MapScreenLevel.ShowLevelDescText(b);
		}

		public MapScreenLevel MapScreenLevel
		{
			get
			{
				return m_MapScreenLevel;
			}
			set
			{
				m_MapScreenLevel = value;
			}
		}

		public void Unlock()
		{
			m_MapScreenLevel.Unlock();
		}

		public void UnHideSecretLevel()
		{
			m_MapScreenLevel.UnHideSecretLevel();
		}

		public bool IsCapitolLevel()
		{
			return GameApplication.IsItCapitolCityLevel(m_SceneName);
		}

		public void PurchaseMe(bool logIt)
		{
			GameApplication.PurchaseLevel(m_SceneName, logIt);
		}

		/// <summary>
		/// True only when an unlock key is set. Because Awake clears the key for sections already
		/// bought, this returns false for them.
		/// </summary>
		public bool CanBeUnlocked()
		{
			return m_UnlockIapKey != string.Empty;
		}

	} // End of LevelDetails class

	/// <summary>
	/// Pairs a friend id with the key of the last level they played. OnGameProgressionScoresCo
	/// compares that key with each level's m_SceneDescription, not its scene name.
	/// </summary>
	[Serializable]
	private struct FacebookFriendGameStatus
	{
		public string m_FacebookID;
		public string m_LastLevelPlayed;

		public FacebookFriendGameStatus(string fbID, string lastLevelPlayed)
		{
			m_FacebookID = fbID;
			m_LastLevelPlayed = lastLevelPlayed;
		}
	}

	#endregion Map Screen level details

	#region Inspector settings

	public PopupMapScreenLockedLevelMsg m_PopupMapScreenLockedLevelMsgPrefab;
	public PreLevelUI m_PreLevelUIPrefab;
	public PreLevelUI m_PreLevelRevertedUIPrefab;
	/// <summary>
	/// An icon whose world x exceeds this gets the reverted panel prefab. For example, an icon at x
	/// = 9 with the default 7.5 gets the reverted one.
	/// </summary>
	public float m_PreLevelTypeXPosition = 7.5f;
	public Vector3 m_PreLevelUILocalPos = Vector3.zero;
	public Vector3 m_PreLevelUILocalScale = Vector3.one;

	public Material m_CityIconComingFromLeft;
	public Material m_CityIconComingFromRight;
	public Material m_CapitalIconComingFromLeft;
	public Material m_CapitalIconComingFromRight;
	public GameObject m_LevelPrefab;
	public GameObject m_SecretLevelPrefab;

	//forest
	public GameObject m_DecalForest1Prefab;
	public GameObject m_DecalForest2Prefab;
	public GameObject m_DecalForest3Prefab;
	public GameObject m_DecalForest4Prefab;
	//mount
	public GameObject m_DecalMount1Prefab;
	public GameObject m_DecalMount2Prefab;
	//barn
	public GameObject m_DecalBarn1Prefab;
	public GameObject m_DecalBarn2Prefab;
	//field
	public GameObject m_DecalField1Prefab;
	public GameObject m_DecalField2Prefab;
	//treasure
	public GameObject m_Treasure1Prefab;
	public GameObject m_Treasure2Prefab;

	public Transform m_MapPlaneTransform;
	public Renderer m_MapFrameRenderer;

	public List<LevelDetails> m_Levels;
	public List<LevelDetails> m_SecretLevels;

	public GameObject m_3StarsPrefab;
	public GameObject m_6StarsPrefab;
	public Vector2 m_CityIconScale = new Vector2(4, 4);
	public Vector2 m_SecretLevelIconScale = new Vector2(7, 7);
	public Vector2 m_CapitolIconScale = new Vector2(4, 4);
	public Vector3 m_StarGameObjectOffset;
	public GameObject m_CityLevelLockStar;
	public Vector3 m_CityLevelLockStarOffset;
	public Texture2D m_StarSuccessTexture;
	public Texture2D m_StarFailTexture;
	public Texture2D m_StarNotPlayedYetTexture;
	public GameObject m_LevelDescTextPrefab;
	public Vector3 m_LevelDescOffset;

	public bool m_DisplayFacebookProfiles = true;
	public GameObject m_FacebookProfilePrefab;
	public Vector3 FacebookProfileOffset;
	/// <summary>
	/// With the default 4, SpawnDotsFrom splits each segment into 5 equal steps and puts a dot at
	/// each of the 4 inner points.
	/// </summary>
	public int m_HowManyDotToDisplayBetweenLevelIcons = 4;

	public PopupUnlockCapitolLevel m_PopupUnlockCapitolLevel;

	public Material m_LockedLevelMaterial;
	public Material m_LockedCityLevelMaterial;
	public Material m_LockedSecretLevelMaterial;

	public Popup m_LoadingPopupPrefab;
	public GUITexture m_BackButtonGuiTexture;
	public GUIDelegate m_BackButtonGuiDelegate;

	/// <summary>
	/// Starts at 50, and Awake raises it to the highest level icon y so camera clamping covers the
	/// whole map. Mathf.Max keeps it from ever going below 50.
	/// </summary>
	private float m_MaximumCameraYPosition = 50.0f;
	public float m_MinimumCameraYPosition;

	public GameObject m_DotPrefab;
	public GameObject m_DotGhostPrefab;
	public Transform m_DotParentTransform;

	/// <summary>
	/// A released drag is tweened only when its length is at least m_MinimumSwipeAmplitude, its
	/// duration lies between the minimum and maximum durations, and the last move step exceeded
	/// 0.1. The tween travels swipeLength times m_SwipeStrength.
	/// </summary>
	public EaseType m_SwipeEaseType = EaseType.EaseOutQuad;
	public float m_SwipeStrength = 25.0f;
	public float m_MinimumSwipeAmplitude = 0.1f;
	public float m_MinimumSwipeDuration = 0.5f;
	public float m_MaximumSwipeDuration = 1.0f;

	/// <summary>
	/// Scales the live drag: the camera follows swipeLength times this value. With 20, a swipe
	/// length of 0.1 moves it 2 units.
	/// </summary>
	public float m_CameraHeight = 20.0f;

	/// <summary>
	/// Captured by InitCamParams when a drag starts and read by EndFixedUpdate. m_CamParamsInited
	/// is cleared on release, so a Moved phase with no Began before it starts a fresh drag.
	/// </summary>
	private Vector2 m_StartSwipePosition = Vector2.zero;
	private float m_StartSwipeTime = 0.0f;
	private float m_CameraYPosWhenBegan = 0.0f;
	private bool m_CamParamsInited = false;

	public bool m_UnlockAll = false;
	/// <summary>
	/// True from creation until the IgnoreUpdate coroutine clears it half a second after Awake, so
	/// FixedUpdate ignores input during that time.
	/// </summary>
	private bool m_IgnoreUpdate = true;
	/// <summary>
	/// When no touch is down, FixedUpdate still runs once more if the phase recorded last was
	/// Moved. It then records whatever phase ggTouchManager now reports.
	/// </summary>
	private TouchPhase lastTouchPhase;
	/// <summary>
	/// Magnitude of the last per-step touch delta during a drag. A value of 0.1 or less at release
	/// cancels the fling.
	/// </summary>
	private float lastMoveVelocity = 0;
	/// <summary>
	/// The running camera tween. It is killed before each drag step and before a new fling, so two
	/// tweens never drive the camera at once.
	/// </summary>
	private Tweener oldTweener;
	private PreLevelUI m_CurrentPreLevelUIInst;
	/// <summary>
	/// The level the open pre-level panel belongs to. A second tap on that same level, more than
	/// half a second after the panel opened, launches it.
	/// </summary>
	private LevelDetails m_LevelDetailsLinkedToCurrentPreLevelUIInst;

	private List<FacebookFriendGameStatus> m_FacebookFriendsGameStatusList;

	/// <summary>
	/// Score rows for the open panel: local high scores first, then friend scores appended and the
	/// whole list sorted in OnRetrieveScores. Indices 0 to 2 feed the gold, silver and bronze rows,
	/// so at least three rows must exist.
	/// </summary>
	private List<GameApplication.LevelScoreInfos> scoreInfos;
	/// <summary>
	/// Counts of started and finished picture downloads. WaitForGettingFBProfilePics keeps polling
	/// until the done count reaches the started count.
	/// </summary>
	private int nb_GetFBProfilePicture;
	private int nb_GetFBProfilePictureDone;

	public GameLogicGlobalSettings m_GameLogicGlobalSettings;
	private PopupMapScreenLockedLevelMsg m_PopupMapScreenLockedLevelMsgInstance;

	/// <summary>
	/// Set once a level load starts. From then on CheckLevelSelection returns at once, so further
	/// taps do nothing.
	/// </summary>
	private bool m_LoadingLevel = false;
	/// <summary>
	/// Time of the last tap that opened a panel. A repeat tap within 0.5 s of it rebuilds the panel
	/// instead of loading the level.
	/// </summary>
	private float m_HackHackTime = 0;
	#endregion Inspector settings

	/// <summary>
	/// Serves both the back button delegate and the Escape key. It shows the loading popup, which
	/// also hides the back button, before asking GameApplication for the home screen.
	/// </summary>
	private void LoadHomeScreen(int idx, GameObject go)
	{
		SpawnLoadingPopup();
		GameApplication.LoadHomeScreen();
	}

	/// <summary>
	/// Unlocks every main level icon and reveals every secret icon, then leaves for the home
	/// screen.
	/// </summary>
	private void TouchFacebookButton(int idx, GameObject go)
	{
		foreach (LevelDetails LD in m_Levels)
		{
			LD.Unlock();
		}
		foreach (LevelDetails LD in m_SecretLevels)
		{
			LD.UnHideSecretLevel();
		}

		LoadHomeScreen(idx, go);
	}

	/// <summary>
	/// Disables the back button first so it cannot be pressed during loading. Returns GameUI's
	/// value, which callers pass to GameApplication.GetTimeWasterOnLoadingScreen as the loading tip
	/// length.
	/// </summary>
	private int SpawnLoadingPopup()
	{
		EnableBackButton(false);
		return GameUI.SpawnLoadingPopup(m_LoadingPopupPrefab, m_GameLogicGlobalSettings);
	}

	/// <summary>
	/// Awake sets m_CanUpdate to false, and this coroutine turns the back button's delegate on half
	/// a second later.
	/// </summary>
	private IEnumerator EnableGuiDelegatesCo()
	{
		yield return new WaitForSeconds(0.5f);
		m_BackButtonGuiDelegate.m_CanUpdate = true;
	}

	/// <summary>
	/// Shows the locked-level message only when an earlier scene stored the flag in PlayerPrefs.
	/// The flag is reset at once, so the message appears one time, and a first touch or a
	/// five-second timer closes it, whichever comes first.
	/// </summary>
	private void Start()
	{
		StartMusic();

		bool showPopupMapScreenLockedLevelMsg = PlayerPrefs.GetInt("ShowPopupMapScreenLockedLevelMsg") == 1;

		if (showPopupMapScreenLockedLevelMsg)
		{
			int starCount = PlayerPrefs.GetInt("ShowPopupMapScreenLockedLevelMsg_starCount");
			// Converted to a 1-based number for the message text. An unknown name gives -1, which
			// shows as 0.
			int levelIndex = FindIndexOfLevel(PlayerPrefs.GetString("ShowPopupMapScreenLockedLevelMsg_levelName"));
			
			m_PopupMapScreenLockedLevelMsgInstance = (PopupMapScreenLockedLevelMsg) Instantiate(m_PopupMapScreenLockedLevelMsgPrefab);
			m_PopupMapScreenLockedLevelMsgInstance.UpdateText(starCount, levelIndex + 1);

			PlayerPrefs.SetInt("ShowPopupMapScreenLockedLevelMsg", 0);

			StartCoroutine(KillPopupMapScreenLockedLevelMsgInstance());
			// The touch delegate is registered only while the popup exists, and ProcessTouch
			// removes it again.
			ggTouchManager.AddProcessTouchDelegate(new ggTouchManager.ProcessTouchDelegate(this.ProcessTouch));
		}
	}

	private IEnumerator KillPopupMapScreenLockedLevelMsgInstance()
	{
		yield return new WaitForSeconds(5.0f);

		// A touch may have closed it already; else the touch delegate goes with it.
		if (m_PopupMapScreenLockedLevelMsgInstance == null)
			yield break;
		ggTouchManager.RemoveProcessTouchDelegate(new ggTouchManager.ProcessTouchDelegate(this.ProcessTouch));

		DestroyPopupMapScreenLockedLevelMsgInstance();
	}

	private void DestroyPopupMapScreenLockedLevelMsgInstance()
	{
		Destroy(m_PopupMapScreenLockedLevelMsgInstance.gameObject);

		m_PopupMapScreenLockedLevelMsgInstance = null;
	}

	/// <summary>
	/// Only the first touch's Began phase closes the popup. The delegate is removed before the
	/// popup is destroyed, so it fires once.
	/// </summary>
	void ProcessTouch(int id, TouchPhase phase)
	{
		if (id == 0 && phase == TouchPhase.Began)
		{
			ggTouchManager.RemoveProcessTouchDelegate(new ggTouchManager.ProcessTouchDelegate(this.ProcessTouch));

			DestroyPopupMapScreenLockedLevelMsgInstance();
		}
	}

	private void Awake()
	{
		m_BackButtonGuiDelegate.m_OnTouchedGUIDelegate = LoadHomeScreen;
		// Held off until EnableGuiDelegatesCo runs, so the back button ignores touches during the
		// first half second.
		m_BackButtonGuiDelegate.m_CanUpdate = false;

		GameApplication.UnSetAllSmartRestartStuff();

		// Replace level if some of them can be unlocked with IAP
		for (int i = 0; i < m_Levels.Count; ++i)
		{
			// A section already bought loses its key and star requirement here, before the parsing
			// loop runs. The loop then neither marks it as map-only nor locks it for stars.
			if (m_Levels[i].m_UnlockIapKey != string.Empty
				&& GameApplication.HasThisGameSectionBeenUnlocked(m_Levels[i].m_UnlockIapKey))
			{
				m_Levels[i].m_UnlockIapKey = string.Empty;
				m_Levels[i].m_StarCountNeeded = 0;
			}
		}

		HOTween.Init(true, true, true);

		// Forced off whatever the inspector holds. The loop's test of it therefore always locks
		// every level after one whose StarCount is -1.
		m_UnlockAll = false;
		StartCoroutine(EnableGuiDelegatesCo());

		/*
		 * Configure MapPlane to fit in the screen
		 */
		float aspectRatio = Screen.width / (float)Screen.height;

		Vector3 mapPlaneScale = m_MapPlaneTransform.localScale;
		m_MapPlaneTransform.localScale = new Vector3(mapPlaneScale.x * aspectRatio, mapPlaneScale.y, mapPlaneScale.z);

		m_MapFrameRenderer.enabled = false;

		/*
		 * 
		 * Parse level list
		 * 
		 */

		// Make sure cities levels beyond the number of stars gathered are locked
		bool findLockedCityLevel = false;
		// Lags findLockedCityLevel by one level because it is set at the end of each pass. Dots
		// leading into the first locked level are normal; every segment after that uses ghost
		// dots.
		bool cityAlreadyLocked = false;

		// Advanced before the null-transform skip, so it always equals i. After the loop it holds
		// the last index.
		int gg = -1;
		// Kept after the loop so the closing graph entry can link the last listed level to
		// END_OF_GAME.
		LevelDetails LD = null;
		// True when this icon lies to the right of the previous one. The first level keeps the
		// default true.
		bool isIconComingFromLeft = true;
		for (int i = 0; i < m_Levels.Count; ++i)
		{
			LD = m_Levels[i];
			gg++;

			// Make sure we have no NULL transform
			if (LD.m_TransformOnMap == null)
			{
				Debug.LogError("Looks like level " + LD.m_SceneName + " is using a NULL transform, this level will be ignored but you should fix that asap");
				continue;
			}

			// Remember levels that cannot be launched from pause/win menu
			if (LD.m_UnlockIapKey != string.Empty)
			{
				GameApplication.AddLevelThatCanOnlyBeLaunchedFromMapScreen(LD.m_SceneName);
			}

			// Raises the camera ceiling to cover the highest icon, including icons that turn out
			// to be locked.
			m_MaximumCameraYPosition = Mathf.Max(m_MaximumCameraYPosition, LD.m_TransformOnMap.position.y);

			LD.MapScreenLevel = LD.m_TransformOnMap.gameObject.GetComponent<MapScreenLevel>();

			if (LD.MapScreenLevel == null)
			{
				Debug.LogWarning("no MapScreenLevel component on " + LD.m_TransformOnMap.gameObject);
			}
			else
			{
				// True only for the single level where the star requirement first fails. That
				// level gets the city lock material and the star-lock graphic instead of the plain
				// locked look.
				bool lockedNotEnoughStarsCityLevel = false;

				// For example, with 12 stars and a level needing 15, this is that level. A level
				// needing 0 stars never triggers it, and once a lock is found no later level does
				// either.
				if (!findLockedCityLevel && LD.m_StarCountNeeded > 0 && GameApplication.StarCount < LD.m_StarCountNeeded)
				{
					lockedNotEnoughStarsCityLevel = true;
					findLockedCityLevel = true;
				}

				if (lockedNotEnoughStarsCityLevel)
				{
					LD.MapScreenLevel.LockedLevelMaterial = m_LockedCityLevelMaterial;
				}
				else
				{
					LD.MapScreenLevel.LockedLevelMaterial = m_LockedLevelMaterial;
				}
				
				if (i > 0)
				{
					// Compares this icon's x with the previous list entry's icon to choose the
					// left or right facing material.
					isIconComingFromLeft = LD.m_TransformOnMap.position.x > m_Levels[i - 1].m_TransformOnMap.position.x;
				}

				bool isCapitolLevel = LD.IsCapitolLevel();

				Material mat = isIconComingFromLeft ? m_CityIconComingFromLeft : m_CityIconComingFromRight;

				if (isCapitolLevel)
				{
					mat = isIconComingFromLeft ? m_CapitalIconComingFromLeft : m_CapitalIconComingFromRight;
				}

				// Locked icons get no star prefab. Capitol levels use the six-star prefab and
				// capitol scale; the others use three stars and city scale.
				LD.MapScreenLevel.Init(LD.m_SceneName, aspectRatio,
					findLockedCityLevel ? null : (isCapitolLevel ? m_6StarsPrefab : m_3StarsPrefab),
					m_StarSuccessTexture, m_StarFailTexture, m_StarNotPlayedYetTexture,
					mat,
					isCapitolLevel ? m_CapitolIconScale : m_CityIconScale, findLockedCityLevel, isCapitolLevel, m_StarGameObjectOffset);

				// The star-locked level shows its required star count and no description text.
				// Levels beyond it are locked with no text, and open levels get their description
				// text.
				if (lockedNotEnoughStarsCityLevel)
				{
					LD.MapScreenLevel.InitSpecial(m_CityLevelLockStar, m_CityLevelLockStarOffset, LD.m_StarCountNeeded);
					LD.MapScreenLevel.Locked = true;
				}
				else
				{
					if (!findLockedCityLevel)
					{
						LD.MapScreenLevel.InitText(m_LevelDescTextPrefab, m_LevelDescOffset, LD.m_SceneDescription);
					}

					LD.MapScreenLevel.Locked = findLockedCityLevel;
				}

				if (!findLockedCityLevel)
				{
					// Runs for each open level in turn, so the camera ends on the last reachable
					// one but never below the minimum y.
					Camera.main.transform.SetY(Mathf.Max(m_MinimumCameraYPosition, LD.m_TransformOnMap.position.y));
					bool treasureCollected = GameApplication.HasTreasureBeenCollected(LD.m_SceneName);
					if (treasureCollected)
					{
						LD.MapScreenLevel.InitTreasure(m_Treasure1Prefab, m_Treasure2Prefab);
					}
				}

				// A StarCount of -1 leaves this level open but sets the lock flag, so every level
				// after it is locked.
				if (LD.MapScreenLevel.StarCount == -1)
				{
					if (!findLockedCityLevel)
					{
						Camera.main.transform.SetY(Mathf.Max(m_MinimumCameraYPosition, LD.m_TransformOnMap.position.y));
					}

					if (!m_UnlockAll)
					{
						findLockedCityLevel = true;
					}
				}

				// Spawn dots between levels
				if (gg > 0)
				{
					// Each entry links the previous level to this one and uses the previous
					// level's scores and star requirement. The target is empty when this level is
					// star-locked.
					LevelDetails previousLD = m_Levels[gg - 1];
					SpawnDotsFrom(previousLD.m_TransformOnMap.position, m_Levels[gg].m_TransformOnMap.position, m_HowManyDotToDisplayBetweenLevelIcons, cityAlreadyLocked);

					GameApplication.AddMapScreenLevelGraphEntry(gg, previousLD.m_SceneName,
						lockedNotEnoughStarsCityLevel ? string.Empty : LD.m_SceneName,
						previousLD.m_GoldScore,
						previousLD.m_SilverScore,
						previousLD.m_BronzeScore,
						previousLD.m_StarCountNeeded);
				}

				if (findLockedCityLevel)
				{
					cityAlreadyLocked = true;
				}
			}
		}

		// Closing entry for the last listed level, using its index taken from gg.
		GameApplication.AddMapScreenLevelGraphEntry(gg, LD.m_SceneName, "END_OF_GAME",
						LD.m_GoldScore,
						LD.m_SilverScore,
						LD.m_BronzeScore,
						LD.m_StarCountNeeded);
		//----------------------------------------------------------------------

		// This is secret levels 
		for (int i = 0; i < m_SecretLevels.Count; ++i)
		{
			LD = m_SecretLevels[i];

			LD.MapScreenLevel = LD.m_TransformOnMap.gameObject.GetComponent<MapScreenLevel>();

			if (LD.MapScreenLevel == null)
			{
				Debug.LogWarning("no MapScreenLevel component on " + LD.m_TransformOnMap.gameObject);
			}
			else
			{
				// A secret level is open only once GameApplication reports it found. Its Init gets
				// no material, unlike city and capitol icons.
				bool lockSecretLevel = !GameApplication.HasSecretLevelBeenFound(LD.m_SceneName);

				LD.MapScreenLevel.LockedLevelMaterial = m_LockedSecretLevelMaterial;
				LD.MapScreenLevel.Init(LD.m_SceneName, aspectRatio,
					lockSecretLevel ? null : m_3StarsPrefab,
					m_StarSuccessTexture, m_StarFailTexture, m_StarNotPlayedYetTexture,
					null,
					m_SecretLevelIconScale, lockSecretLevel, false, m_StarGameObjectOffset);

				LD.MapScreenLevel.Locked = lockSecretLevel;

				LD.MapScreenLevel.Secret = true;

				// Spawn dots between levels
				if (!LD.MapScreenLevel.Locked && LD.m_ParentLevelTransformOnMap != null)
				{
					SpawnDotsFrom(LD.m_TransformOnMap.position, LD.m_ParentLevelTransformOnMap.position, m_HowManyDotToDisplayBetweenLevelIcons, false);
				}

				// Index -1 marks a secret entry. Its target is the parent's scene name, or empty
				// when no main level uses that transform.
				GameApplication.AddMapScreenLevelGraphEntry(-1, LD.m_SceneName,
						FindLevelNameWithTransform(LD.m_ParentLevelTransformOnMap),
						LD.m_GoldScore,
						LD.m_SilverScore,
						LD.m_BronzeScore,
						LD.m_StarCountNeeded);
			}
		}
		//----------------------------------------------------------------------

		if (PlayerPrefs.GetInt("FIRST_TIME_PLAYING", 1) == 1)
		{
			PlayerPrefs.SetInt("FIRST_TIME_PLAYING", 0);

			GameApplication.LoadAndStoreCurrentLevel(m_Levels[0].m_SceneName);
		}

		// Input is ignored for half a second from here.
		StartCoroutine(IgnoreUpdate(0.5f));
		
		if ((m_DisplayFacebookProfiles) && FB.IsLoggedIn)
			FindFacebookFriends();
	}

	private void OnGameProgressionScores(List<BirdcageManager.FriendScoreInfos> fsi)
	{
		StartCoroutine(OnGameProgressionScoresCo(fsi));
	}

	/// <summary>
	/// Rebuilds the friend list on each call. For every level whose description equals a friend's
	/// last-played key, it spawns one profile marker per such friend. There is no yield before the
	/// end, so the whole body runs inside StartCoroutine.
	/// </summary>
	private IEnumerator OnGameProgressionScoresCo(List<BirdcageManager.FriendScoreInfos> fsi)
	{
		m_FacebookFriendsGameStatusList = new List<FacebookFriendGameStatus>();

		foreach (BirdcageManager.FriendScoreInfos fs in fsi)
		{
			m_FacebookFriendsGameStatusList.Add(new FacebookFriendGameStatus(fs.fbID, fs.lastLevelPlayed.key));
		}

		foreach (LevelDetails LD in m_Levels)
		{
			if (m_FacebookFriendsGameStatusList.Exists((FacebookFriendGameStatus x) => x.m_LastLevelPlayed == LD.m_SceneDescription))
			{
				MapScreenLevel MSL = LD.MapScreenLevel;

				if (MSL != null)
				{
					// The total number of friends at this level, stored on each marker spawned for
					// it.
					int fbFriendCount = 0;
					foreach (FacebookFriendGameStatus item in m_FacebookFriendsGameStatusList)
					{
						if (item.m_LastLevelPlayed == LD.m_SceneDescription)
						{
							fbFriendCount++;
						}
					}

					Vector3 levelPosition = LD.m_TransformOnMap.position + FacebookProfileOffset;

					int ticker = 0;
					foreach (FacebookFriendGameStatus item in m_FacebookFriendsGameStatusList)
					{
						if (item.m_LastLevelPlayed == LD.m_SceneDescription)
						{
							MapScreenFacebookProfile facebookProfile;
							{
								GameObject go = (GameObject)Instantiate(m_FacebookProfilePrefab);
								facebookProfile = go.GetComponent<MapScreenFacebookProfile>();
							}

							if (facebookProfile != null)
							{
								facebookProfile.OriginalPosition = levelPosition;
								facebookProfile.FbFriendCount = fbFriendCount;
								facebookProfile.MapScreenLevel = MSL;

								// ticker counts the markers already placed at this level, so the
								// first sits on the level point and the later ones form rings
								// around it.
								facebookProfile.transform.position = GetPositionForFacebookProfile(levelPosition, ticker++);
							}
							else
							{
								DebugHelper.PrintError("facebookProfile is null");
							}
						}
					}
				}
			}
			else
			{
				Debug.Log(string.Format("Not found {0}", LD.m_SceneDescription));
			}
		}

		yield break;
	}

	/// <summary>
	/// The first friend at a level sits at levelPosition; the next ones go round it, eight to a
	/// ring, each ring wider, in the plane of the map (x, y).
	/// </summary>
	private Vector3 GetPositionForFacebookProfile(Vector3 levelPosition, int ticker)
	{
		if (ticker <= 0)
		{
			return levelPosition;
		}

		// For example, ticker 10 gives ring 1, slot 1, an angle of 45 degrees and a radius of 3,
		// so the offset is about (2.12, 2.12, 0).
		int ring = (ticker - 1) / 8;
		float angle = ((ticker - 1) % 8) * Mathf.PI / 4.0f;
		float radius = 1.5f * (ring + 1);
		return levelPosition + new Vector3(Mathf.Cos(angle) * radius, Mathf.Sin(angle) * radius, 0.0f);
	}

	private void FindFacebookFriends()
	{
		// Requests scores under GameApplication.KEY_MAX_PLAYED_LEVEL; the reply is handled in
		// OnGameProgressionScores.
		BirdcageManager.GetScoreForLevel(GameApplication.KEY_MAX_PLAYED_LEVEL, OnGameProgressionScores, false);
	}

	/// <summary>
	/// Places howManyDots evenly between the two ends, leaving out both ends, under
	/// m_DotParentTransform. The z movement is dropped, so each dot keeps from_pos.z. For example,
	/// 4 dots from (0,0) to (10,0) land at x = 2, 4, 6 and 8; zero dots spawns nothing.
	/// </summary>
	private void SpawnDotsFrom(Vector3 from_pos, Vector3 to_pos, int howManyDots, bool useGhost)
	{
		float divide = (float)howManyDots + 1;
		Vector3 movement = to_pos - from_pos;
		Vector3 increment = new Vector3(movement.x / divide, movement.y / divide, 0);

		Vector3 current_pos = from_pos;
		current_pos += increment;

		for (int i = 0; i < howManyDots; ++i)
		{
			GameObject dot = (GameObject) Instantiate(useGhost ? m_DotGhostPrefab : m_DotPrefab, current_pos, Quaternion.identity);
			
			dot.transform.parent = m_DotParentTransform;

			current_pos += increment;
		}
	}

	private IEnumerator IgnoreUpdate(float f)
	{
		m_IgnoreUpdate = true;
		yield return new WaitForSeconds(f);
		m_IgnoreUpdate = false;
	}

	/// <summary>
	/// Records the camera y, touch position and time at the start of a drag, so later steps measure
	/// from this point.
	/// </summary>
	private void InitCamParams(Vector3 cameraCurrentPos)
	{
		m_CameraYPosWhenBegan = cameraCurrentPos.y;
		m_StartSwipePosition = ggTouchManager.GetTouchPos(0);
		m_StartSwipeTime = Time.time;
		m_CamParamsInited = true;
	}

	private void FixedUpdate()
	{
		if (m_IgnoreUpdate) return;

		// While the unlock popup exists, the map takes no input at all, including Escape.
		if (popupUnlockCapitolLevel != null)
		{
			return;
		}

		if (Input.GetKeyDown(KeyCode.Escape))
		{
			LoadHomeScreen(0, null);
		}

		TouchPhase touchPhase = ggTouchManager.GetTouchPhase(0);

		if (ggTouchManager.touchCount == 0 && lastTouchPhase != TouchPhase.Moved)
		{
			return;
		}
		lastTouchPhase = touchPhase;

		Vector3 cameraCurrentPos = Camera.main.transform.position;

		// Began starts a drag, and a Moved phase with no drag started also starts one. Every other
		// case, including each later Moved step and the release, goes to EndFixedUpdate.
		if (touchPhase == TouchPhase.Began)
		{
			InitCamParams(cameraCurrentPos);
		}
		else
		{
			if (touchPhase == TouchPhase.Moved && !m_CamParamsInited)
			{
				InitCamParams(cameraCurrentPos);
			}
			else
			{
				EndFixedUpdate(cameraCurrentPos, touchPhase);
			}
		}

	}

	/// <summary>
	/// A moving finger drags the camera by the y distance since the touch began. On release the
	/// camera either flings, or, if it does not fling and the touch lasted under half a second, the
	/// touch counts as a tap on a level.
	/// </summary>
	private void EndFixedUpdate(Vector3 cameraCurrentPos, TouchPhase touchPhase)
	{
		Vector2 start = InputLogic.ComputeInScreenSpace(m_StartSwipePosition);
		Vector2 end = InputLogic.ComputeInScreenSpace(ggTouchManager.GetTouchPos(0));

		// Positive when the end point's y is below the start's. The camera's y changes by this
		// amount times the scaling.
		float swipeLength = start.y - end.y;

		if (touchPhase == TouchPhase.Moved)
		{
			KillOldTweener();

			// The target is absolute: the start y plus swipe times m_CameraHeight. The current y
			// is subtracted because ComputeCameraYPosition adds it back before clamping. For
			// example, start 30, swipe 0.2 and height 20 give 34.
			Vector3 moveTo = ComputeCameraYPosition(m_CameraYPosWhenBegan + swipeLength * m_CameraHeight - cameraCurrentPos.y);
			Camera.main.transform.position = moveTo;

			Vector2 deltaPos = Vector2.zero;
			ggTouchManager.GetTouchDeltaPos(0, out deltaPos);

			lastMoveVelocity = deltaPos.magnitude;
		}
		else if (touchPhase == TouchPhase.Ended)
		{
			float swipeTime = Time.time - m_StartSwipeTime;

			bool animate = true;

			if (Mathf.Abs(swipeLength) < m_MinimumSwipeAmplitude)
			{
				Debug.Log("not animated cause swipe is too small " + Mathf.Abs(swipeLength));
				animate = false;
			}

			if (animate)
			{
				if (swipeTime < m_MinimumSwipeDuration || swipeTime > m_MaximumSwipeDuration)
				{
					Debug.Log("not animated cause swipe is too short or too long " + swipeTime);
					animate = false;
				}
			}

			if (animate)
			{
				if (lastMoveVelocity <= 0.1f)
				{
					Debug.Log("not animated cause lastMoveVelocity = " + lastMoveVelocity);
					animate = false;
				}
			}

			if (animate)
			{
				AnimateCamera(swipeLength);
			}
			else
			{
				// A short touch that did not fling counts as a tap. A longer, slow hold only ends
				// the drag.
				if (swipeTime < 0.5f)
				{
					CheckLevelSelection();
				}
			}
			// Cleared so the next touch starts a new drag.
			m_CamParamsInited = false;
		}
	}

	/// <summary>
	/// Adds yOffset to the current y and clamps the result between the minimum and maximum camera
	/// y, keeping x and z. For example, y 48 plus 5 with a maximum of 50 gives 50.
	/// </summary>
	private Vector3 ComputeCameraYPosition(float yOffset)
	{
		Vector3 cameraCurrentPos = Camera.main.transform.position;
		float y = cameraCurrentPos.y + yOffset;

		y = Mathf.Clamp(y, m_MinimumCameraYPosition, m_MaximumCameraYPosition);

		return new Vector3(cameraCurrentPos.x, y, cameraCurrentPos.z);
	}

	private void KillOldTweener()
	{
		if (oldTweener != null)
		{
			HOTween.Kill(oldTweener);
			oldTweener = null;
		}
	}

	/// <summary>
	/// Closes the open pre-level panel, then tweens the camera over 0.5 s to a clamped target
	/// swipeLength times m_SwipeStrength away. With a strength of 25, a 0.2 swipe travels 5 units.
	/// </summary>
	private void AnimateCamera(float swipeLength)
	{
		float dist = swipeLength * m_SwipeStrength;
		Vector3 destination = ComputeCameraYPosition(dist);

		DeleteCurrentPreLevelUIInst();

		KillOldTweener();
		oldTweener = HOTween.To(Camera.main.transform, 0.5f, new TweenParms().Prop("position", destination).Ease(m_SwipeEaseType));
	}

	/// <summary>
	/// DestroyImmediate removes the panel within this call, then the linked level's description
	/// text is shown again. Unity's equality makes the destroyed panel compare equal to null
	/// afterwards.
	/// </summary>
	private void DeleteCurrentPreLevelUIInst()
	{
		if (m_CurrentPreLevelUIInst != null)
		{
			DestroyImmediate(m_CurrentPreLevelUIInst.gameObject);
			m_LevelDetailsLinkedToCurrentPreLevelUIInst.ShowText(true);
		}
		m_LevelDetailsLinkedToCurrentPreLevelUIInst = null;
	}

	/// <summary>
	/// Builds the panel as a child of the level icon and keeps it inactive until its score rows are
	/// filled. They are filled at once from local high scores, or after OnRetrieveScores and the
	/// picture downloads when FB.IsLoggedIn. With noLevelId, secret levels get a blank label and
	/// only the play button.
	/// </summary>
	private void InstantiatePreLevelUI(LevelDetails LD, bool noLevelId)
	{
		Transform parent = LD.m_TransformOnMap;
		string sceneName = LD.m_SceneName;
		string sceneDescription = LD.m_SceneDescription;

		if (m_CurrentPreLevelUIInst != null)
		{
			DeleteCurrentPreLevelUIInst();
		}

		bool reverted = parent.position.x > m_PreLevelTypeXPosition;
		m_CurrentPreLevelUIInst = (PreLevelUI)Instantiate(reverted ? m_PreLevelRevertedUIPrefab : m_PreLevelUIPrefab);
		m_CurrentPreLevelUIInst.gameObject.transform.parent = parent;
		m_CurrentPreLevelUIInst.gameObject.transform.localPosition = m_PreLevelUILocalPos;
		m_CurrentPreLevelUIInst.gameObject.transform.localScale = m_PreLevelUILocalScale;
		m_CurrentPreLevelUIInst.UpdateLevelId(noLevelId ? string.Empty : sceneDescription);

		m_CurrentPreLevelUIInst.ShowTeasure(LD.MapScreenLevel.TreasureFound);

		// Hidden until its rows are filled, so a half-filled panel is never shown.
		ggGameObject.SetActiveRecursivelyOK(m_CurrentPreLevelUIInst.gameObject, false);

		// First of all, try to display *high scores* instead of facebook scores
		scoreInfos = GameApplication.GetLevelScoreInfosOnLevel(m_GameLogicGlobalSettings, sceneName, false);

		if (FB.IsLoggedIn)
		{
			// The reply arrives in OnRetrieveScores, which appends to the scoreInfos list filled
			// just above.
			BirdcageManager.GetScoreForLevel(sceneName, OnRetrieveScores, true);
		}
		else
		{
			// High scores
			m_CurrentPreLevelUIInst.UpdateGold(scoreInfos[0].tex, scoreInfos[0].bestScore);
			m_CurrentPreLevelUIInst.UpdateSilver(scoreInfos[1].tex, scoreInfos[1].bestScore);
			m_CurrentPreLevelUIInst.UpdateBronze(scoreInfos[2].tex, scoreInfos[2].bestScore);
			ggGameObject.SetActiveRecursivelyOK(m_CurrentPreLevelUIInst.gameObject, true);
		}

		if (noLevelId)
		{
			m_CurrentPreLevelUIInst.DisableAllExceptPlayButton();
		}
	}

	// Called when all scores have been retrieved
	private void OnRetrieveScores(List<BirdcageManager.FriendScoreInfos> fsi)
	{
		// First of all, add facebook scores
		foreach (BirdcageManager.FriendScoreInfos item in fsi)
		{
			// Cached pictures are attached now. Friends without one get a null texture and are
			// fetched below.
			if (GameApplication.HasFacebookPic(item.fbID))
			{
				scoreInfos.Add(new GameApplication.LevelScoreInfos(item.score, GameApplication.GetFacebookPic(item.fbID), item.fbID));
			}
			else
			{
				scoreInfos.Add(new GameApplication.LevelScoreInfos(item.score, null, item.fbID));
			}
		}

		// Sorted with GameApplication.Compare so the top three rows go to gold, silver and bronze.
		scoreInfos.Sort(GameApplication.Compare);

		nb_GetFBProfilePicture = 0;
		nb_GetFBProfilePictureDone = 0;

		// Retrieve users picture only if not already in cache
		List<string> an = new List<string>();
		// The an list makes each missing friend's picture download only once, even when that id
		// appears in several rows.
		foreach (BirdcageManager.FriendScoreInfos item in fsi)
		{
			if (!GameApplication.HasFacebookPic(item.fbID))
			{
				foreach (GameApplication.LevelScoreInfos score in scoreInfos)
				{
					if (score.facebookID != string.Empty &&
						score.facebookID == item.fbID)
					{
						if (!an.Contains(item.fbID))
						{
							Debug.Log("Start GetFBProfilePicture for " + item.fbID);
							nb_GetFBProfilePicture++;
							StartCoroutine(GetFBProfilePicture(item.fbID));
							an.Add(item.fbID);
						}
					}
				}
			}
		}

		if (nb_GetFBProfilePicture > 0)
		{
			StartCoroutine(WaitForGettingFBProfilePics());
		}
		else
		{
			FinishGettingFBProfilePics();
		}
	}

	private IEnumerator WaitForGettingFBProfilePics()
	{
		// Polled once per frame; each download coroutine increments the done counter when it
		// finishes. An earlier panel's downloads may still count here, so the count can pass the
		// total.
		while (nb_GetFBProfilePictureDone < nb_GetFBProfilePicture)
		{
			yield return new WaitForEndOfFrame();
		}

		FinishGettingFBProfilePics();
	}

	/// <summary>
	/// For each of the top three rows, a friend row with no texture takes its picture from
	/// GameApplication's cache, which the downloads fill. Local rows, and friend rows that already
	/// had a texture, are used as they are. The panel is then shown.
	/// </summary>
	private void FinishGettingFBProfilePics()
	{
		// Gold score
		if (scoreInfos[0].facebookID == string.Empty)
		{
			m_CurrentPreLevelUIInst.UpdateGold(scoreInfos[0].tex, scoreInfos[0].bestScore);
		}
		else
		{
			if (scoreInfos[0].tex == null)
			{
				Texture2D tex = GameApplication.GetFacebookPic(scoreInfos[0].facebookID);
				m_CurrentPreLevelUIInst.UpdateGold(tex, scoreInfos[0].bestScore);
			}
			else
			{
				m_CurrentPreLevelUIInst.UpdateGold(scoreInfos[0].tex, scoreInfos[0].bestScore);
			}
		}

		// Silver score
		if (scoreInfos[1].facebookID == string.Empty)
		{
			m_CurrentPreLevelUIInst.UpdateSilver(scoreInfos[1].tex, scoreInfos[1].bestScore);
		}
		else
		{
			if (scoreInfos[1].tex == null)
			{
				Texture2D tex = GameApplication.GetFacebookPic(scoreInfos[1].facebookID);
				m_CurrentPreLevelUIInst.UpdateSilver(tex, scoreInfos[1].bestScore);
			}
			else
			{
				m_CurrentPreLevelUIInst.UpdateSilver(scoreInfos[1].tex, scoreInfos[1].bestScore);
			}
		}

		// Bronze score
		if (scoreInfos[2].facebookID == string.Empty)
		{
			m_CurrentPreLevelUIInst.UpdateBronze(scoreInfos[2].tex, scoreInfos[2].bestScore);
		}
		else
		{
			if (scoreInfos[2].tex == null)
			{
				Texture2D tex = GameApplication.GetFacebookPic(scoreInfos[2].facebookID);
				m_CurrentPreLevelUIInst.UpdateBronze(tex, scoreInfos[2].bestScore);
			}
			else
			{
				m_CurrentPreLevelUIInst.UpdateBronze(scoreInfos[2].tex, scoreInfos[2].bestScore);
			}
		}

		ggGameObject.SetActiveRecursivelyOK(m_CurrentPreLevelUIInst.gameObject, true);
	}

	/// <summary>
	/// Downloads a friend's large profile picture from the Graph API into a texture first made at
	/// 128x128 DXT1.
	/// </summary>
	private IEnumerator GetFBProfilePicture(string fbUserId)
	{
		WWW url = new WWW("https://graph.facebook.com/" + fbUserId + "/picture?type=large");

		Texture2D textFb2 = new Texture2D(128, 128, TextureFormat.DXT1, false);

		yield return url;

		url.LoadImageIntoTexture(textFb2);

		// Counted before the error check, so a failed download still lets
		// WaitForGettingFBProfilePics finish.
		nb_GetFBProfilePictureDone++;

		// A failed download is not cached, so it is tried again next time.
		if (url.error != null)
			yield break;

		GameApplication.AddFacebookPic(fbUserId, textFb2);
	}

	/// <summary>
	/// Plays the UI click, waits the delay GameApplication derives from the loading tip length,
	/// then loads and stores the level.
	/// </summary>
	private IEnumerator LoadAndStoreCurrentLevelCo(string levelName, int loadingTipLength)
	{
		if (ggAudioManager.Instance)
		{
			ggAudioManager.Instance.Play(m_GameLogicGlobalSettings.m_DefaultUIButtonSound, ggAudioManager.eAudioType.SoundFX);
		}

		yield return new WaitForSeconds(GameApplication.GetTimeWasterOnLoadingScreen(loadingTipLength));

		GameApplication.LoadAndStoreCurrentLevel(levelName);
	}

	/// <summary>
	/// Same sequence as LoadAndStoreCurrentLevelCo, but it loads a secret level by the icon's
	/// SceneName.
	/// </summary>
	private IEnumerator LoadSecretLevelCo(string level, int loadingTipLength)
	{
		if (ggAudioManager.Instance)
		{
			ggAudioManager.Instance.Play(m_GameLogicGlobalSettings.m_DefaultUIButtonSound, ggAudioManager.eAudioType.SoundFX);
		}

		yield return new WaitForSeconds(GameApplication.GetTimeWasterOnLoadingScreen(loadingTipLength));

		GameApplication.LoadSecretLevel(level);
	}

	/// <summary>
	/// Tests main levels against the first touch's collider, then secret levels. A locked level
	/// opens the unlock popup only when it has an unlock key and the level before it is open with
	/// at least one star. An open level shows its panel on the first tap and launches on a later
	/// tap of the same level.
	/// </summary>
	private void CheckLevelSelection()
	{
		if (m_LoadingLevel)
		{
			return;
		}

		// Index of LD in m_Levels, used to reach the previous level.
		int gg = 0;
		foreach (LevelDetails LD in m_Levels)
		{
			bool bla = ggTouchManager.TouchedCollider(0, LD.m_TransformOnMap.gameObject.collider);
			if (bla)
			{
				if (LD.MapScreenLevel.Locked)
				{
					LevelDetails previousLD = m_Levels[gg - 1];

					if (LD.CanBeUnlocked()
						&& !previousLD.MapScreenLevel.Locked
						&& GameApplication.GetStarCountOnLevel(previousLD.m_SceneName) > 0)
					{
						popupUnlockCapitolLevel = (PopupUnlockCapitolLevel)Instantiate(m_PopupUnlockCapitolLevel);
						// The stars a purchase would add: the requirement minus the current stars.
						// For example, 30 needed with 22 held gives 8.
						popupUnlockCapitolLevelStarCountToGive = LD.m_StarCountNeeded - GameApplication.StarCount;

						popupUnlockCapitolLevel.UpdateText(LD.m_StarCountNeeded);

						unlockIapKey = LD.m_UnlockIapKey;
						m_CurrentCapLevelToUnlock = LD;

						popupUnlockCapitolLevel.m_NoDelegate.m_OnTouchedGUIDelegate = PopupUnlockCapitolLevelNoIconTouched;
						popupUnlockCapitolLevel.m_YesDelegate.m_OnTouchedGUIDelegate = PopupUnlockCapitolLevelYesIconTouched;
						EnableBackButton(false);
					}
					// A tapped locked level does not end the search; the loop goes on to the later
					// levels.
					continue;
				}
				else
				{
					// A tap on the level whose panel is open launches it only when more than half
					// a second has passed since the panel opened. Otherwise the panel is rebuilt
					// and the timer restarts.
					if (m_LevelDetailsLinkedToCurrentPreLevelUIInst == LD
						&& (Time.time > m_HackHackTime + 0.5f))
					{
						int loadingTipLength = SpawnLoadingPopup();

						m_LoadingLevel = true;

						StartCoroutine(LoadAndStoreCurrentLevelCo(LD.m_SceneName, loadingTipLength));
					}
					else
					{
						m_HackHackTime = Time.time;
						InstantiatePreLevelUI(LD, false);
						LD.ShowText(false);
						m_LevelDetailsLinkedToCurrentPreLevelUIInst = LD;
					}
				}
				return;
			}
			gg++;
		}

		// Now check for secret levels
		foreach (LevelDetails LD in m_SecretLevels)
		{
			// Locked secret levels cannot be tapped.
			if (LD.MapScreenLevel.Locked)
			{
				continue;
			}

			bool bla = ggTouchManager.TouchedCollider(0, LD.m_TransformOnMap.gameObject.collider);
			if (bla)
			{
				if (m_LevelDetailsLinkedToCurrentPreLevelUIInst == LD
					&& (Time.time > m_HackHackTime + 0.5f))
				{
					int loadingTipLength = SpawnLoadingPopup();
					m_LoadingLevel = true;

					StartCoroutine(LoadSecretLevelCo(LD.MapScreenLevel.SceneName, loadingTipLength));
				}
				else
				{
					m_HackHackTime = Time.time;
					InstantiatePreLevelUI(LD, true);
					LD.ShowText(false);
					m_LevelDetailsLinkedToCurrentPreLevelUIInst = LD;
				}
				return;
			}
			gg++;
		}
	}

	/// <summary>
	/// Plays a random track from the global settings on this object's AudioSource at the music
	/// volume, and only when music is enabled.
	/// </summary>
	public void StartMusic()
	{
		if (GameApplication.IsMusicEnabled())
		{
			AudioSource mapScreenMusic = GetComponent<AudioSource>();
			mapScreenMusic.volume = ggAudioManager.Instance.GetVolume(ggAudioManager.eAudioType.Music);
			mapScreenMusic.clip = m_GameLogicGlobalSettings.GetRandomMusic();
			mapScreenMusic.Play();
		}
	}

	/// <summary>
	/// Returns the scene name of the main level whose icon is tr, or empty when none matches.
	/// Secret levels are not searched.
	/// </summary>
	public string FindLevelNameWithTransform(Transform tr)
	{
		foreach (LevelDetails LD in m_Levels)
		{
			if (LD.m_TransformOnMap == tr)
			{
				return LD.m_SceneName;
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// Sets the delegate and the texture together, so the back button is both hidden and
	/// untouchable, or both shown and active.
	/// </summary>
	private void EnableBackButton(bool b)
	{
		m_BackButtonGuiDelegate.m_CanUpdate = b;
		m_BackButtonGuiTexture.enabled = b;
	}

	/// <summary>
	/// Matches by reference and returns -1 when not found.
	/// </summary>
	private int FindIndexOfLevel(LevelDetails LD)
	{
		for (int i = 0; i < m_Levels.Count; ++i)
		{
			if (m_Levels[i] == LD)
			{
				return i;
			}
		}

		return -1;
	}

	/// <summary>
	/// Returns the first level with that scene name, or -1 when none matches.
	/// </summary>
	private int FindIndexOfLevel(string levelName)
	{
		for (int i = 0; i < m_Levels.Count; ++i)
		{
			if (m_Levels[i].m_SceneName == levelName)
			{
				return i;
			}
		}

		return -1;
	}

	/// <summary>
	/// Walks backwards from currentLevel, purchasing each level without logging. It stops at the
	/// first capitol level it meets or after index 0. For example, with capitols at 0 and 5, a call
	/// with 4 purchases levels 4, 3, 2 and 1.
	/// </summary>
	private void PurchaseLevelGroup(int currentLevel)
	{
		if (m_Levels[currentLevel].IsCapitolLevel())
		{
			return;
		}

		m_Levels[currentLevel].PurchaseMe(false);

		if (currentLevel > 0)
		{
			PurchaseLevelGroup(currentLevel - 1);
		}
	}

	/// <summary>
	/// Runs only after a successful purchase. It adds the missing stars to both the total and the
	/// purchased count and records the section as unlocked. It then purchases the capitol level
	/// with logging, plus the levels before it down to the previous capitol, and reloads the world
	/// map.
	/// </summary>
	private void ValidateIAP()
	{
		GameApplication.StarCount += popupUnlockCapitolLevelStarCountToGive;
		GameApplication.StarCountPurchased += popupUnlockCapitolLevelStarCountToGive;

		// Remember that this section of the game has been unlocked!
		GameApplication.HaveJustUnlockedGameSection(unlockIapKey, false);

		// purchase every level under capitol level
		int capitolLevel = FindIndexOfLevel(m_CurrentCapLevelToUnlock);

		if (capitolLevel == -1)
		{
			Debug.LogError("Something is fucked !");
		}

		m_CurrentCapLevelToUnlock.PurchaseMe(true);

		PurchaseLevelGroup(capitolLevel - 1);

		GameApplication.LoadCurrentWorldMap();
	}


	/// <summary>
	/// Popup state set in CheckLevelSelection and cleared in PopupUnlockCapitolLevelNoIconTouched.
	/// While popupUnlockCapitolLevel is set, FixedUpdate returns early.
	/// </summary>
	private PopupUnlockCapitolLevel popupUnlockCapitolLevel;
	private int popupUnlockCapitolLevelStarCountToGive = 0;
	private LevelDetails m_CurrentCapLevelToUnlock;
	private string unlockIapKey;

	private void PopupUnlockCapitolLevelYesIconTouched(int idx, GameObject go)
	{
		// Starts the store purchase for the saved key. Whatever the result, the callback closes
		// the popup through the No handler, and on success it runs ValidateIAP first.
		Prime31.IAP.purchaseNonconsumableProduct(unlockIapKey, (bool didSucceed, string error) =>
		{
			Debug.Log("purchasing product " + unlockIapKey + " result: " + didSucceed);

			if (!didSucceed)
			{
				Debug.Log("purchase error: " + error);
			}
			else
			{
				ValidateIAP();
			}

			PopupUnlockCapitolLevelNoIconTouched(idx, go);
		});
	}

	private void PopupUnlockCapitolLevelNoIconTouched(int idx, GameObject go)
	{
		// Closes the popup, resets the star grant and shows the back button again, which
		// CheckLevelSelection had hidden.
		Destroy(popupUnlockCapitolLevel.gameObject);
		popupUnlockCapitolLevel = null;
		popupUnlockCapitolLevelStarCountToGive = 0;
		EnableBackButton(true);
	}
}
