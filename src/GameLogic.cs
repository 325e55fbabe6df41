/*
 * Runs one level of a track-laying train game as a Unity component. Awake copies tunables from the
 * global settings prefab, rebuilds the scene's level, finds the single instance of each UI piece,
 * and prepares passengers, puzzle letters and a possible special passenger. Start unlocks items
 * and starts the camera; InitTrain and StartGame then create the train and begin play. Input asks
 * for direction previews through ShowTrackPiecePreviews and commits them with
 * AddPreviewedTrackPiece, which spends wood or coins and hands pieces to the worker team.
 * Collectables report back through the Collect methods, while rewind, tutorials and icons share
 * visibility flags. ReachedEndLevelStation, TrainCrashed and ShowEndOfGameFoundSecretLevelUI end
 * the run through Cleanup, and only the first of them gets past the m_InGame check.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class GameLogic : MonoBehaviour
{
    /// <summary>
    /// Source of tunables, track textures, music, passenger materials and special-passenger data.
    /// It is read all through this class, so it must be assigned.
    /// </summary>
    public GameLogicGlobalSettings	m_GlobalSettingsPrefab;
    public GameUI	m_GameUIPrefab;
    public LoadingTip m_LoadingTipToUse; // Different from GameUI::LoadingTip. Represents the LoadingTip that is in currently loaded scene.

    /// <summary>
    /// Value passed to Timer.Init in Awake. Nothing here assigns it, so it stays 30.
    /// </summary>
    private int     m_AllocatedTimeToFinishLevel = 30;
    /// <summary>
    /// Passed to Score.Init as the starting coins. Nothing here assigns it, so it keeps the int
    /// default of zero.
    /// </summary>
    private int     m_StartupCoinAmount;
    /// <summary>
    /// Starting wood passed to WoodStock.Init. Awake logs a warning when it is zero.
    /// </summary>
    public int		m_StartupWoodStock = 50;
    public string   m_SecretLevelName = string.Empty;

    public bool           m_HasTunnelToSecretLevel;

    /// <summary>
    /// When set, Awake uses this passenger's index among the first maxCount entries instead of the
    /// index derived from the level name's hash.
    /// </summary>
    private Passenger       m_SpecialPassenger;

    public List<SuggestedChoice>    m_SuggestedChoiceList;
    /// <summary>
    /// Built in Awake from m_SuggestedChoiceList. Null entries are dropped, and worker or train
    /// choices whose type is locked are flagged.
    /// </summary>
    private List<SuggestedChoice>   m_SuggestedChoiceListToUse;

    public Worker           m_WorkerToUnlockOnLevelStartup;
    public Train            m_TrainToUnlockOnLevelStartup;

    public List<LetterCollectable>  m_PuzzleLetters;
    /// <summary>
    /// Default word. SetupPuzzle replaces it with the upper-cased localized word whenever
    /// m_PuzzleWordLocString is set.
    /// </summary>
    private string                  m_PuzzleWord = "TRAIN";
    /// <summary>
    /// CollectLetter appends letters here in pickup order. For puzzle levels the string is handed
    /// to the end-of-game UI.
    /// </summary>
    private string                  m_PuzzleWordCollected = string.Empty;
    public LocalizedString          m_PuzzleWordLocString;

    public Tutorial			m_Tutorial;
    public bool             m_ShowAddExtraWorkerIcon = true;

    [System.Serializable]
    public class AdvancedTutorial
    {
        public TerrainPiece     m_TerrainPiece;
        public Tutorial         m_Tutorial;
    }

    /// <summary>
    /// Each entry pairs a terrain piece with a tutorial. HaveJustFinishedBuildingTrack shows that
    /// tutorial the first time a track finishes on that piece while no tutorial is up.
    /// </summary>
    public List<AdvancedTutorial>   m_AdvancedTutorialList;

    public bool             m_HidePowerupIcon;

    public bool             m_HideRewindIcon;

    public bool			    m_SkipStartupScreen;

    public bool			    m_DemoMode;

    public GameObject       m_LeftEdgePrefab;
    public GameObject       m_RightEdgePrefab;

    public WorkerAudioBank  m_AudioBank;
    public Worker           m_BasicWorker;

    public GameObject       m_TrainCoinVacuumPrefab;

    /// <summary>
    /// These sets are handed to the level through CopySetsToLevel when the level is rebuilt.
    /// </summary>
    public TerrainPieceSet  m_TerrainSet;           // level pieces
    public TerrainPieceSet  m_EdgeTerrainSet;       // left and right edges pieces
    public TrackPieceSet    m_TrackSet;             // default tracks primary
    public List<TrackPieceSet> m_SecondaryTrackSetList; // secondary track sets
    public CollectableSetSet m_CollectableSetSet;
    public ExtraGOSet       m_ExtraGOSet;           // extra items such as olive groves, treasure castle..

    private bool            m_ShowInvalidTrackInRed;// set to true if you want the invalid tracks to be shown in red by default

    public bool               m_DebugResetPlayerPrefs;
    public bool             m_DebugDisplay;

    public bool             m_DebugMuteMode;
    private bool            m_DebugSkipCameraPanning;
    private bool            m_SkipSuggestionsUI;
    private bool            m_AlwaysPlayTutorials;
    public bool             m_DebugNeverDisableTreasure;

    /// <summary>
    /// Private toggles with fixed defaults. They select swipe input for InputLogic, skip the
    /// secondary preview block in ShowTrackPiecePreviewsRetCode, and let AddPreviewedTrackPiece
    /// commit a preview even when it was judged invalid.
    /// </summary>
    private bool            m_DebugUseSwipeTouchMechanic = true;
    private bool            m_DebugShowSingleTrackOption = true;
    private bool            m_DebugCanLayoutInvalidTrack = true;

    /// <summary>
    /// Only the first train start plays the start sound; AddPreviewedTrackPiece clears this flag
    /// after using it.
    /// </summary>
    private bool            m_PlayStartTrainSound = true;

    public Train            m_DebugTrainPrefab;
    public Worker           m_DebugWorkerSpecialistPrefab;
    /// <summary>
    /// Extra carriages for the skip-startup path in ShowStartOfGameUI. Nothing here sets it, so it
    /// stays zero.
    /// </summary>
    private int             m_ExtraCarriageCount;

    /// <summary>
    /// Cleanup clears this flag. The ending methods and the Escape handling check it, so each
    /// ending runs at most once.
    /// </summary>
    private bool            m_InGame = true;

    private Level           m_Level;
    private WorkerTeam      m_WorkerTeam;
    private Train           m_Train;

    private bool            m_TutorialMode;

    private float			m_TrainStopDurationAtStation;

    /// <summary>
    /// Running total of collected passengers, raised by CollectPassenger.
    /// </summary>
    private int				m_PassengerCount;

    /// <summary>
    /// Degrees per row around the level cylinder, computed in Awake as 360 / m_RotStepCount.
    /// </summary>
    private float           m_RotStep;

    /// <summary>
    /// Direction of the current main preview. None means no preview exists, which forces
    /// ShowTrackPiecePreviewsRetCode to rebuild.
    /// </summary>
    private TrackPiece.CurrentDirection		m_PreviewCurDir = TrackPiece.CurrentDirection.None;

    private CameraLogic		        m_Camera;

    private Track			        m_Track;

    private InputLogic		        m_InputLogic;

    private Score			        m_Score;

    private PassengerCollectedInGameUI	m_PassengerCollectedInGameUI;
    private LetterCollectedInGameUI     m_LetterCollectedInGameUI;

    private Timer			        m_Timer;

    private WoodStock                   m_WoodStock;
    private TreasureIcon		        m_TreasureIcon;

    private StartOfGameUI	            m_StartOfGameUI;
    private EndOfGameUI                 m_EndOfGameUI;
    private GameUI                      m_GameUI;   

    private PauseIcon                   m_PauseIcon;
    private TrainPowerUpIcon            m_TrainPowerUpIcon;
    private AddExtraWorkerIcon          m_AddExtraWorkerIcon;
    private RewindIcon                  m_RewindIcon;

    /// <summary>
    /// One entry per carriage to spawn. CheckCarriages builds it and InitCarriages consumes it.
    /// </summary>
    private List<Carriage>              m_CarriagePrefabList;

    /// <summary>
    /// Pickup count and an order flag. SetupPuzzle starts the flag at true, and the first
    /// out-of-order letter sets it to false for good.
    /// </summary>
    private int					m_CollectedPuzzleLettersCount;
    private bool				m_CollectedPuzzleLettersCorrectOrder;

    /// <summary>
    /// Passenger components under the level, gathered in Awake. One entry may be replaced by a
    /// special passenger prefab instance.
    /// </summary>
    private Passenger[]                 m_PassengerArray;

    private GameLogicGlobalSettings.SpecialPassengerDetails     m_SpecialPassengerDetails;
    /// <summary>
    /// Filled by GetRandomSpecialPassengerDetails. ReachedEndLevelStation uses it to mark the
    /// special passenger as collected.
    /// </summary>
    private int                                                 m_SpecialPassengerIndex;
    private string                                              m_SpecialPassengerDesc;

    private bool						m_SpawnSpecialPassenger;
    /// <summary>
    /// When true, StartGame removes the level's treasure. It is set from saved progress, or when a
    /// special passenger spawns.
    /// </summary>
    private bool                        m_TreasureAlreadyCollectedInThisLevel;

    private bool                        m_PuzzleLevel;

    private Treasure					m_CollectedTreasure;
    private Passenger					m_CollectedSpecialPassenger;

    /// <summary>
    /// InitGlobalSettings overwrites these volumes before Awake hands them to
    /// ggAudioManager.SetVolumes.
    /// </summary>
    private float						m_MusicVolume = 0.7f;
    private float						m_SoundFXVolume = 0.7f;
    private float						m_VoiceVolume = 0.7f;

    /// <summary>
    /// Multipliers applied in CollectCoin and CollectPassenger, settable through the properties
    /// below. At 1 they leave amounts unchanged.
    /// </summary>
    private int                         m_CoinCollectedMultiplier = 1;
    private int                         m_CoinCollectedPerPassengerMultiplier = 1;
    /// <summary>
    /// InitGlobalSettings replaces this default and the ones below it in Awake, before anything
    /// reads them.
    /// </summary>
    private int                         m_CoinCollectedPerPassenger = 15;
    private int                         m_WoodToCoinConversionRate = 2;
    private int                         m_TimeToCoinConversionRate = 2;
    private int                         m_BlinkWoodStockWhenUnder = 10;
    private float                       m_TrainAccelerationMultiplierOnEndGame = 2f;
    private int                         m_TrackPieceInConstructionMaxCount = 1;

    /// <summary>
    /// InitGlobalSettings replaces this. Its x value spaces columns along the level axis in
    /// GetSpawnPiecePosition.
    /// </summary>
    private Vector3                     m_StraightTrackSize = new Vector3(10f, 10f, 10f);
    private int                         m_RotStepCount = 48;
    /// <summary>
    /// Awake sets x to 1, so columns are spaced by m_StraightTrackSize.x alone, while y and z scale
    /// the circle the rows sit on.
    /// </summary>
    private Vector3                     m_PieceScale = new Vector3(75f, 75f, 75f);

    private PopupUnlockedItem			m_UnlockedTrainOrWorkerPopup;

    public int CoinCollectedMultiplier
    {
        get{return m_CoinCollectedMultiplier;}
        set{m_CoinCollectedMultiplier = value;}
    }

    public int CoinCollectedPerPassengerMultiplier
    {
        get{return m_CoinCollectedPerPassengerMultiplier;}
        set{m_CoinCollectedPerPassengerMultiplier = value;}
    }

    /// <summary>
    /// The setter refreshes m_InvalidMaterialColor, so secondary previews built afterwards use the
    /// new color.
    /// </summary>
    public bool ShowInvalidTrackInRed
    {
        get{return m_ShowInvalidTrackInRed;}
        set{m_ShowInvalidTrackInRed = value; InitInvalidMaterialColor();}
    }

    public List<SuggestedChoice> GetSuggestedChoiceListToUse()
    {
        return m_SuggestedChoiceListToUse;
    }

    /// <summary>
    /// True with two or more usable choices; an empty or one-item list gives false.
    /// </summary>
    public bool IsSuggestedChoiceListToUseValid()
    {
        return m_SuggestedChoiceListToUse.Count >= 2;
    }

    /// <summary>
    /// Returns the localized word as stored, without the upper-casing that SetupPuzzle applies to
    /// m_PuzzleWord.
    /// </summary>
    public string GetPuzzleWord()
    {
        return m_PuzzleWordLocString.Get();
    }

    public Level GetLevel()
    {
        return m_Level;
    }

    public WorkerTeam GetWorkerTeam()
    {
        return m_WorkerTeam;
    }

    public int GetPassengerCount()
    {
        return m_PassengerCount;
    }

    public CameraLogic GetCamera()
    {
        return m_Camera;
    }

    public Track GetTrack()
    {
        return m_Track;
    }

    public WoodStock GetWoodStock()
    {
        return m_WoodStock;
    }

    public StartOfGameUI GetStartOfGameUI()
    {
        return m_StartOfGameUI;
    }

    public GameLogicGlobalSettings.SpecialPassengerDetails GetSpecialPassengerDetails()
    {
        return m_SpecialPassengerDetails;
    }

    /// <summary>
    /// Black unless ShowInvalidTrackInRed is on. Used to tint invalid secondary previews.
    /// </summary>
    private Color           m_InvalidMaterialColor = Color.black;
    private void InitInvalidMaterialColor()
    {
        m_InvalidMaterialColor = m_ShowInvalidTrackInRed ? Color.red : Color.black;
    }

    /// <summary>
    /// Every collected passenger in order, passed to the end-of-game UI on a win.
    /// </summary>
    private List<Passenger>     m_SrcPassengerList = new List<Passenger>();

    /// <summary>
    /// Builds the whole level before any Start runs, and the order of steps matters. Global
    /// settings must be copied before the volumes, worker team and rotation step use them. The
    /// Level component must exist before InitLevel places pieces. The UI components must be found
    /// before Score, Timer and WoodStock are initialized.
    /// </summary>
    private void Awake()
    {
        // A level that unlocks a worker or train at startup skips the suggestion screen, and
        // ShowStartOfGameUI then starts play directly.
        m_SkipSuggestionsUI = false;
        if (m_WorkerToUnlockOnLevelStartup != null)
        {
            m_SkipSuggestionsUI = true;
        }
        if (m_TrainToUnlockOnLevelStartup != null)
        {
            m_SkipSuggestionsUI = true;
        }

        m_AlwaysPlayTutorials = m_SkipSuggestionsUI;

        // In demo mode the treasure flag keeps its false default.
        if (!m_DemoMode)
        {
            // first tutorial shows a treasure above a ghost, so we need to reset the tutorial treasure as collected if you want to get rid of the ghost
            if (m_DebugNeverDisableTreasure)
            {
                m_TreasureAlreadyCollectedInThisLevel = false;
            }
            else
            {
                m_TreasureAlreadyCollectedInThisLevel = GameApplication.HasTreasureBeenCollected(GameApplication.GetCurrentLevelName());
            }
        }

        // create a new list to work on (to create a copy) so that it does not mess the real used one
        var sclist = new List<SuggestedChoice>(m_SuggestedChoiceList.Count);
        sclist.AddRange(m_SuggestedChoiceList);

        // now create the list we are really going to use (but also copy it from primary one)
        m_SuggestedChoiceListToUse = new List<SuggestedChoice>();

        // Locked choices are flagged but still kept in the list that is used.
        foreach (var choice in sclist)
        {
            if (choice == null)
            {
                continue;
            }

            if (choice.m_Type == SuggestedChoice.eType.Worker)
            {
                Worker w = choice.m_Prefab.GetComponent<Worker>();
                
                if (GameApplication.GetWorkerLocked(w.GetTypeAsString()))
                {
                    choice.SetIsLocked();
                }
            }
            else if (choice.m_Type == SuggestedChoice.eType.Train)
            {
                Train t = choice.m_Prefab.GetComponent<Train>();
                
                if (GameApplication.GetTrainLocked(t.GetTypeAsString()))
                {
                    choice.SetIsLocked();
                }
            }

            m_SuggestedChoiceListToUse.Add(choice);
        }

        HOTween.Init(true, true, true);

        // Mute mode writes disabled music and SFX into GameApplication, so the audio manager calls
        // just below pick that up.
        if (m_DebugMuteMode)
        {
            GameApplication.SetMusicEnabled(false);
            GameApplication.SetSFXEnabled(false);
        }

        ggAudioManager.Instance.SetMusicEnabled(GameApplication.IsMusicEnabled());
        ggAudioManager.Instance.SetSoundFXEnabled(GameApplication.IsSFXEnabled());
        // Voice follows the SFX setting; there is no separate voice switch here.
        ggAudioManager.Instance.SetVoiceEnabled(GameApplication.IsSFXEnabled());
        
        // set up tutorial stuff
        m_TutorialMode = m_Tutorial != null;

        // init global settings
        InitGlobalSettings();

        ggAudioManager.Instance.SetVolumes(m_MusicVolume, m_SoundFXVolume, m_VoiceVolume);

        // initialize the invalid track color according the ShowInvalidTrackInRedProperty
        InitInvalidMaterialColor();

        // member variables overrides
        m_DebugDisplay = false;
        // From here on m_DebugMuteMode is false. Only the mute test near the top of Awake sees the
        // inspector value; the StartMusic and SetMuteMode calls below always run unmuted.
        m_DebugMuteMode = false;

        // member variables checks
        if (m_StartupWoodStock == 0)
        {
            Debug.LogWarning("Wood stock is empty, straight at the beginning of the level.. is that expected ?");
        }

        // Must run before InitLevel and InitTrain, which both read m_Level.
        FindLevelComponent();

        // team
        InstantiateWorkerTeam();

        // other components
        m_Camera    = (CameraLogic)GetUniqueObjectOfType(typeof(CameraLogic));

        // Demo mode skips every UI lookup and creation, leaving m_GameUI, m_Score, m_Timer,
        // m_WoodStock and the icons null. Several later methods return early in demo mode.
        if (!m_DemoMode)
        {
            InitGameUI();
            m_Score     = (Score)GetUniqueObjectOfType(typeof(Score));
            
            m_PassengerCollectedInGameUI = (PassengerCollectedInGameUI)GetUniqueObjectOfType(typeof(PassengerCollectedInGameUI));
            m_LetterCollectedInGameUI = (LetterCollectedInGameUI)GetUniqueObjectOfType(typeof(LetterCollectedInGameUI));
            m_WoodStock = (WoodStock)GetUniqueObjectOfType(typeof(WoodStock));
            m_Timer     = (Timer)GetUniqueObjectOfType(typeof(Timer));

            m_TreasureIcon = (TreasureIcon)GetUniqueObjectOfType(typeof(TreasureIcon));

            // Both end screens come from the freshly instantiated GameUI, so InitGameUI has to run
            // first.
            m_StartOfGameUI = m_GameUI.InstantiateStartOfGameUI();
            m_EndOfGameUI = m_GameUI.InstantiateEndOfGameUI();

            m_StartOfGameUI.SetMasterCam(m_GameUI.m_MasterCam);

            m_PauseIcon = (PauseIcon)GetUniqueObjectOfType(typeof(PauseIcon));
            m_TrainPowerUpIcon = (TrainPowerUpIcon)GetUniqueObjectOfType(typeof(TrainPowerUpIcon));
            m_AddExtraWorkerIcon = (AddExtraWorkerIcon)GetUniqueObjectOfType(typeof(AddExtraWorkerIcon));
            m_RewindIcon = (RewindIcon)GetUniqueObjectOfType(typeof(RewindIcon));

            // The add-worker icon starts hidden. AddPreviewedTrackPiece shows it once the train
            // starts.
            m_AddExtraWorkerIcon.ShowMe(false);
        }

        // some more init
        m_Track = ggUtils.GetSafeComponent<Track>(gameObject);
        m_InputLogic = ggUtils.GetSafeComponent<InputLogic>(gameObject);

        // Hands the camera this instance and the skip-panning flag before Start calls StartCamera.
        m_Camera.SetGameLogic(this, m_DebugSkipCameraPanning);

        // While the camera pans, the pause, rewind and power-up icons stay hidden.
        if (!m_DebugSkipCameraPanning)
        {
            ShowIcons(false);
        }

        // final initialization
        if (!m_DemoMode)
        {
            m_Score.Init(this, m_StartupCoinAmount);
            m_Timer.Init(m_AllocatedTimeToFinishLevel);
            m_WoodStock.Init(m_StartupWoodStock);

            m_EndOfGameUI.Score = m_Score;
            // Gives the end screen the wood and time conversion rates along with the live stock
            // and timer objects.
            m_EndOfGameUI.InitWood(m_WoodToCoinConversionRate, m_WoodStock);
            m_EndOfGameUI.InitTimer(m_TimeToCoinConversionRate, m_Timer);
        }

        // With 48 steps this gives 7.5 degrees per row. It must be set before InitLevel places
        // pieces through GetSpawnPiecePosition.
        m_RotStep = 360f / (float)m_RotStepCount;
        m_PieceScale.x = 1f;

        // init level (need to have a good logic instance)
        InitLevel();

        // Gathered after InitLevel so that every passenger under the rebuilt level is included.
        m_PassengerArray = m_Level.gameObject.transform.GetComponentsInChildren<Passenger>();

        if (!m_DebugMuteMode)
        {
            StartMusic();
        }

        m_WorkerTeam.SetMuteMode(m_DebugMuteMode);

        // puzzle setup
        SetupPuzzle();

        // tint passenger
        foreach (Passenger p in m_PassengerArray)
        {
            // The texture list is indexed with a value drawn from the material list's count, so it
            // needs at least as many entries.
            int l = UnityEngine.Random.Range(0, m_GlobalSettingsPrefab.m_AdditionnalPassengerMaterials.Count);

            ggUtils.SetMaterialRenderers(p.gameObject, m_GlobalSettingsPrefab.m_AdditionnalPassengerMaterials[l]);
            p.SetTextureForGUI(m_GlobalSettingsPrefab.m_AdditionnalPassengerTextures[l]);
        }

        // A special passenger is considered only in non-puzzle levels with at least three
        // passengers. Capitol city levels use six UI slots instead of three.
        if (!m_DemoMode
            && !AreWePlayingAPuzzleLevel()
            && (m_PassengerArray.Length >= 3))
        {
            bool capitol = GameApplication.IsCurrentLevelACapitolCityLevel();

            int maxCount = capitol ? 6 : 3;

            // we are showing 3 icon (and 6 in capital city)! Let's make sure we have
            // enough passengers prefab setup in the 'passengers' game object
            m_PassengerCollectedInGameUI.SetCount(maxCount);
            m_LetterCollectedInGameUI.Show(false);

            // pick a random passenger that will hold the 'special item' in this level
            int passengerIdx = Mathf.Abs(GameApplication.GetCurrentLevelName().GetHashCode()) % maxCount;

            // The default index is the level name's hash modulo maxCount, so it depends only on
            // the name. For example, a hash of 10 with three slots gives index 1.
            if (m_SpecialPassenger != null)
            {
                for (int i = 0; i < maxCount; ++i)
                {
                    if (m_PassengerArray[i] == m_SpecialPassenger)
                    {
                        passengerIdx = i;
                    }
                }
            }

            Passenger p = m_PassengerArray[passengerIdx];

            var details = m_GlobalSettingsPrefab.GetRandomSpecialPassengerDetails(ref m_SpecialPassengerIndex);

            // The description is stored whether or not a special passenger spawns.
            // ReachedEndLevelStation saves it only when one was collected.
            m_SpecialPassengerDesc = details.m_Desc;

            // let's see if a special passenger can be generated in this level
            string lastSpecialPassengerDate = PlayerPrefs.GetString("LAST_SPECIAL_PASSENGER_DATE", string.Empty);
            string todayStr = System.DateTime.UtcNow.ToLongDateString();

            // The roll happens only when the stored string differs from today's UTC long-date
            // string. r % 3 == 0 holds for 34 of the values 0 to 99, about a 34% chance. Otherwise
            // the spawn flag keeps its false default.
            if (lastSpecialPassengerDate == string.Empty || (lastSpecialPassengerDate != todayStr))
            {
                int r = UnityEngine.Random.Range(0, 100);
                int m = r % 3;
                m_SpawnSpecialPassenger = m == 0; 
            }

            // Special passengers already collected, and players with seven or fewer played levels,
            // never get one, whatever the roll.
            if (GameApplication.HasSpecialPassengerBeenCollected(m_SpecialPassengerIndex))
            {
                m_SpawnSpecialPassenger = false;
            }

            // special passenger is only available after 7 played levels
            if (GameApplication.GetPlayedLevelsCount() <= 7)
            {
                m_SpawnSpecialPassenger = false;
            }

            if (m_SpawnSpecialPassenger)
            {
                // Storing today's string stops further rolls for the rest of that day.
                PlayerPrefs.SetString("LAST_SPECIAL_PASSENGER_DATE", todayStr);

                // A replacement prefab takes precedence over a material swap, and the new instance
                // takes the old entry's slot, position and rotation. With neither override, the
                // passenger is unchanged, but the treasure flag and details below are still set.
                if (details.m_PassengerPrefabOverride != null)
                {
                    GameObject go = (GameObject)Instantiate(details.m_PassengerPrefabOverride, p.transform.position, p.transform.rotation);
                    Passenger tmp = go.GetComponent<Passenger>(); 
                    Destroy(p.gameObject);
                    m_PassengerArray[passengerIdx] = tmp;
                   
                    m_PassengerArray[passengerIdx].SetIsASpecialPassenger(true);

                    m_PassengerArray[passengerIdx].SetTextureForGUI(details.m_GuiTexture);
                }
                else if (details.m_MaterialOverride != null)
                {
                    GameObject go = p.gameObject;

                    ggGameObject.OverrideMaterial(go, details.m_MaterialOverride);

                    p.SetIsASpecialPassenger(true);
                    p.SetTextureForGUI(details.m_GuiTexture);
                }

                // we do not spawn treasure if we swapped a passenger as the special quest passenger !
                m_TreasureAlreadyCollectedInThisLevel = true;
                
                m_SpecialPassengerDetails = details;
            }
        }
    }

    /// <summary>
    /// Expects exactly one Level in the scene, normally the one on this object that
    /// CopyLevelSettings reads, plus a 'level' object without a Level, to which it adds a fresh
    /// one. Debug.Break only pauses the editor, so execution carries on after each error.
    /// </summary>
    private void FindLevelComponent()
    {
        Object[] levelObjList = FindObjectsOfType(typeof(Level));
        
        if (levelObjList.Length != 1)
        {
            Debug.LogError("This is wrong ! it looks like we don't only have 1 Level object in this scene !");
            Debug.Break();
        }

        // replace the level found (which is here only for convenience)
        // with a real level (but we keep a handle on our 'prefab look up table')
        GameObject levelGO = GameObject.Find("level");

        if (levelGO == null)
        {
            Debug.LogError("This is wrong ! it looks like we don't have a 'level' gameobject in this scene !");
            Debug.Break();
        }

        if (levelGO.GetComponent<Level>() != null)
        {
            Debug.LogError("This is wrong ! it looks like our 'level' gameobject still contains a Level component ! Please select GameLogic and click on 'Fix Level GameObject'");
            Debug.Break();
        }

        m_Level = levelGO.AddComponent<Level>();
        m_Level.SetGameLogic(this);

        CopyLevelSettings();
    }

    /// <summary>
    /// DestroyImmediate removes any GameUI saved in the scene at once rather than at frame end, so
    /// later lookups in this same Awake cannot find it next to the prefab instance.
    /// </summary>
    private void InitGameUI()
    {
        m_GameUI = (GameUI)FindObjectOfType(typeof(GameUI));

        if (m_GameUI != null)
        {
            Debug.LogWarning("Please remove 'gameUI' game object in this level! and save/commit your scene! thanks!");
            DestroyImmediate(m_GameUI.gameObject);
         }

        m_GameUI = (GameUI)Instantiate(m_GameUIPrefab);
    }

    /// <summary>
    /// Copies tunables from the global settings prefab into fields. It must run before anything
    /// reads them, such as the volumes, the worker team and the rotation step.
    /// </summary>
    private void InitGlobalSettings()
    {
        m_CoinCollectedPerPassenger = m_GlobalSettingsPrefab.m_CoinCollectedPerPassenger;
        m_WoodToCoinConversionRate = m_GlobalSettingsPrefab.m_WoodToCoinConversionRate;
        m_TimeToCoinConversionRate = m_GlobalSettingsPrefab.m_TimeToCoinConversionRate;
        m_BlinkWoodStockWhenUnder = m_GlobalSettingsPrefab.m_BlinkWoodStockWhenUnder;
        m_TrainStopDurationAtStation = m_GlobalSettingsPrefab.m_TrainStopDurationAtStation;
        m_TrainAccelerationMultiplierOnEndGame = m_GlobalSettingsPrefab.m_TrainAccelerationMultiplierOnEndGame;
        m_TrackPieceInConstructionMaxCount = m_GlobalSettingsPrefab.m_TrackPieceInConstructionMaxCount;

        m_MusicVolume = m_GlobalSettingsPrefab.m_MusicVolume;
        m_SoundFXVolume = m_GlobalSettingsPrefab.m_SoundFXVolume;
        m_VoiceVolume = m_GlobalSettingsPrefab.m_VoiceVolume;

        m_StraightTrackSize = m_GlobalSettingsPrefab.m_StraightTrackSize;
        m_RotStepCount = m_GlobalSettingsPrefab.m_RotStepCount;
    }

    /// <summary>
    /// Copies parameters from the Level on this object into the newly added m_Level, hands it the
    /// piece sets and builds its terrain rows, then marks the template invalid. It returns early
    /// when this object has no Level or that Level is m_Level itself.
    /// </summary>
    private void CopyLevelSettings()
    {
        Level l = gameObject.GetComponent<Level>();

        if (l == null || l == m_Level)
        {
            return;
        }

        if (l.m_StartTrack == null)
        {
            Debug.LogError("Not start track assigned on GameLogic.Level !!");
            Debug.Break();
        }
        
        m_Level.CopyParameters(l);
        CopySetsToLevel(m_Level);
        m_Level.InitTerrainPieceRows();

        l.Valid = false;
        m_Level.Valid = true;
    }

    public void CopySetsToLevel(Level a_Level)
    {
        a_Level.InitSets(m_TerrainSet, m_EdgeTerrainSet, m_TrackSet, m_SecondaryTrackSetList, m_CollectableSetSet, m_ExtraGOSet);
    }

    /// <summary>
    /// Instantiates the chosen train and its carriages, places them at the level's start offset on
    /// the track, and gives each passenger the train transform. It needs InitLevel done and the
    /// power-up icon found, so it only works after Awake; in demo mode it does nothing.
    /// </summary>
    public void InitTrain(Train trainPrefab, int extraCarriageCount)
    {
        if (m_DemoMode)
        {
            return;
        }

        Train t = gameObject.GetComponent<Train>();

        if (t != null)
        {
            Debug.LogError("Please fix GameLogic => click on RemoveTrainComponent from the inspector with the GameLogic selected");
            Debug.Break();
        }

        m_Train = (Train)Instantiate(trainPrefab);

        // Order: the carriage list, then train wiring, then carriage instances, and only then
        // track placement through InitTrainAndCarriages.
        CheckCarriages(m_Train.m_CarriagePrefabToUse, m_Train.m_CarriageCount, extraCarriageCount);
        FinishTrainInit();

        InitCarriages();

        m_TrainPowerUpIcon.SetTrainPowerupIconDetail(m_Train.m_PowerupIcon);   

        // make sure the passengers are removed from levels
        m_Track.InitTrainAndCarriages(m_Train, m_Level.m_StartTrackOffset);

        foreach (Passenger p in m_PassengerArray)
        {
            p.Init(this, m_Train.transform);
        }
    }

    /// <summary>
    /// The team lives on a new 'workerTeam' object. m_TrackPieceInConstructionMaxCount must already
    /// hold the global setting when this runs.
    /// </summary>
    private void InstantiateWorkerTeam()
    {
        WorkerTeam team = gameObject.GetComponent<WorkerTeam>();

        if (team != null)
        {
            Debug.LogError("Please fix GameLogic => click on RemoveWorkerTeamComponent from the inspector with the GameLogic selected");
            Debug.Break();
        }

        GameObject go = new GameObject("workerTeam");

        m_WorkerTeam = go.AddComponent<WorkerTeam>();
        m_WorkerTeam.AudioBank = m_AudioBank;

        m_WorkerTeam.TrackPieceInConstructionMaxCount = m_TrackPieceInConstructionMaxCount;
    }

    /// <summary>
    /// Makes the level a puzzle level only when the localized word exists, letters are placed, and
    /// the letter count equals the word length. A five-letter word needs exactly five
    /// LetterCollectables, each given one letter in order. A mismatch logs an error and leaves
    /// m_PuzzleLevel false.
    /// </summary>
    private void SetupPuzzle()
    {
        if (m_PuzzleWordLocString == null)
        {
            return;
        }

        m_PuzzleWord = m_PuzzleWordLocString.Get().ToUpper();
        if (m_PuzzleLetters.Count == 0)
        {
            return;
        }

        if (m_PuzzleLetters.Count != m_PuzzleWord.Length)
        {
            Debug.LogError("haven't set enough LetterCollectable (" + m_PuzzleLetters.Count + ") for the word: " + m_PuzzleWord);
            return;
        }
        
        m_PuzzleLevel                   = true;

        for (int i = 0; i < m_PuzzleLetters.Count; ++i)
        {
            m_PuzzleLetters[i].SetText(m_PuzzleWord[i].ToString());
        }

        m_CollectedPuzzleLettersCorrectOrder = true;
    }

    /// <summary>
    /// The letter must be the next entry of m_PuzzleLetters. For example, picking entry 2 while the
    /// count is 1 clears the order flag for good. The letter is still appended, counted and shown.
    /// </summary>
    public void CollectLetter(LetterCollectable lc)
    {
        // the letters MUST be provided in the right order in the Level
        if (m_CollectedPuzzleLettersCount >= m_PuzzleLetters.Count 
            || m_PuzzleLetters[m_CollectedPuzzleLettersCount] != lc)
        {
            m_CollectedPuzzleLettersCorrectOrder = false;
        }

        m_PuzzleWordCollected += lc.GetLetter();
        m_CollectedPuzzleLettersCount++;

        m_LetterCollectedInGameUI.AddLetter(lc.GetLetter());
    }

    /// <summary>
    /// In puzzle levels the treasure object is destroyed, but m_CollectedTreasure is still recorded
    /// and passed to the end screen.
    /// </summary>
    public void CollectTreasure(TreasureCollectable trC, Treasure tr)
    {
        m_CollectedTreasure = tr;

        if (!AreWePlayingAPuzzleLevel())
        {
            m_TreasureIcon.gameObject.SetActive(true);
        }
        else
        {
            // no treasure option in puzzle level !
            Destroy(trC.gameObject);
        }
    }

    public void CollectSpecialPassenger(Passenger passenger)
    {
        m_CollectedSpecialPassenger = passenger;
    }

    /// <summary>
    /// Depends only on letters being assigned, unlike m_PuzzleLevel, which also needs SetupPuzzle
    /// to succeed.
    /// </summary>
    public bool AreWePlayingAPuzzleLevel()
    {
        return m_PuzzleLetters.Count > 0;
    }

    /// <summary>
    /// True when every letter was picked and none was out of order.
    /// </summary>
    private bool HasPuzzleBeenCollectedRightOrder()
    {
        bool isCorrect = true;
        
        return    (m_CollectedPuzzleLettersCount == m_PuzzleLetters.Count)
            && (m_CollectedPuzzleLettersCorrectOrder == isCorrect);
    }

    /// <summary>
    /// Only compares counts. ReachedEndLevelStation calls it after the right-order test fails, so
    /// there it means the letters are complete but out of order.
    /// </summary>
    private bool HasPuzzleBeenCollectedWrongOrder()
    {
        return (m_CollectedPuzzleLettersCount == m_PuzzleLetters.Count);
    }

    IEnumerator StartCameraCo()
    {
        yield return new WaitForSeconds(0.15f);

        // the camera just need to start panning
        m_Camera.StartCamera();
    }

    /// <summary>
    /// OK handler for the unlock popup. It destroys the popup, hides the OK button and clears its
    /// delegate, then starts the camera after 0.15 seconds.
    /// </summary>
    private void StartCameraOnShowTutoOKTouched(int idx, GameObject go)
    {
        Destroy(m_UnlockedTrainOrWorkerPopup.gameObject);
        m_UnlockedTrainOrWorkerPopup = null;

        // get rid of the 'OK' button
        ShowTutoOK(false);
        SetupTutoOKDelegate(null);

        StartCoroutine(StartCameraCo());
    }

    /// <summary>
    /// Runs after every Awake. The played-levels count raised here is what Awake compares against
    /// seven for special passengers on later loads.
    /// </summary>
    private void Start() 
    {
        // The worker or train this level brings is unlocked with its starting resources.
        if (m_WorkerToUnlockOnLevelStartup != null && GameApplication.GetWorkerLocked(m_WorkerToUnlockOnLevelStartup.GetTypeAsString()))
        {
            GameApplication.SetWorkerUnlocked(m_WorkerToUnlockOnLevelStartup.GetTypeAsString());
            GameApplication.SetWorkerCount(m_WorkerToUnlockOnLevelStartup.GetTypeAsString(), m_WorkerToUnlockOnLevelStartup.m_ResourceGivenWhenUnlocked);
        }
        if (m_TrainToUnlockOnLevelStartup != null && GameApplication.GetTrainLocked(m_TrainToUnlockOnLevelStartup.GetTypeAsString()))
        {
            GameApplication.SetTrainUnlocked(m_TrainToUnlockOnLevelStartup.GetTypeAsString());
            GameApplication.SetTrainCount(m_TrainToUnlockOnLevelStartup.GetTypeAsString(), m_TrainToUnlockOnLevelStartup.m_ResourceGivenWhenUnlocked);
        }

        // the camera just need to start panning
        m_Camera.StartCamera();

        if (!m_DemoMode)
        {
            GameApplication.IncrPlayedLevelsCount();
        }
    }

    /// <summary>
    /// Returns true when the suggestion UI will be shown, meaning neither skip flag is set. With a
    /// tutorial, the start UI waits until the tutorial's OK is touched.
    /// </summary>
    public bool ShowTutorialOrStartOfGameUI()
    {
        if (m_DemoMode)
        {
            return false;
        }

        if (m_TutorialMode)
        {
            ShowIconsAndUIs(false);
            ShowTutorial(m_Tutorial, true, ShowStartOfGameUIOnShowTutoOKTouched);
        }
        else
        {
            ShowStartOfGameUI();
        }

        return !m_SkipSuggestionsUI && !m_SkipStartupScreen;
    }

    private int GetPassengerCountInLevel()
    {
        return (m_PassengerArray.Length);
    }

    /// <summary>
    /// Guards ShowStartOfGameUI so that the train, or the start UI, is set up at most once.
    /// </summary>
    private bool m_AlreadyCalledShowStartOfGameUI;
    private void ShowStartOfGameUI()
    {

        if(m_AlreadyCalledShowStartOfGameUI)
        {
            return;   
        }


        m_AlreadyCalledShowStartOfGameUI = true;
        // Skip path: takes the debug train and specialist prefabs and starts the game at once.
        if (m_SkipSuggestionsUI || m_SkipStartupScreen)
        {
            InitTrain(m_DebugTrainPrefab, m_ExtraCarriageCount);
			InitWorkerTeam(m_DebugWorkerSpecialistPrefab);

            StartGame();

            m_IgnoreApplicationPause = false;
        }
        else
        {
            // Carriages are capped at two fewer than the level's passengers; for example, 5
            // passengers allow 3.
            m_StartOfGameUI.SetMaxCarriageCount((GetPassengerCountInLevel() - 2));
            m_StartOfGameUI.DisplayGUI = true;
            
            ShowIconsAndUIs(false);

            // avoid the game pausing when showing the ad player
            m_IgnoreApplicationPause = true;
        }
    }

    /// <summary>
    /// Empties the team, then adds the one chosen specialist.
    /// </summary>
    public void InitWorkerTeam(Worker a_CurrentlySelectedSpecialistPrefab)
    {
        m_WorkerTeam.Clear();
        m_WorkerTeam.AddSpecialist(a_CurrentlySelectedSpecialistPrefab);
    }

    /// <summary>
    /// Moves from the start screen to play. It stops panning, destroys the start UI, removes an
    /// already-collected treasure, initializes workers, input and timer, and lets the track update.
    /// m_Train must exist, so InitTrain has to run first.
    /// </summary>
    public void StartGame()
    {
        if (m_DemoMode)
        {
            return;
        }

        m_Camera.StopAutoPanning();

        Destroy(m_StartOfGameUI.gameObject);
        m_StartOfGameUI = null;

        // The treasure is expected three levels below a holder. Its grandparent is destroyed, and
        // any BirdSpyCollectable under the great-grandparent goes with it.
        if (m_TreasureAlreadyCollectedInThisLevel)
        {
            // remove the treasure if it's already been collected
            TreasureCollectable TC = (TreasureCollectable)GetUniqueObjectOfType(typeof(TreasureCollectable));
            if (TC)
            {
                // we need to remove the bird GO if there is one as they are attached to the swing the TC was attached..             
                GameObject TCGO = TC.transform.parent.parent.parent.gameObject;
                Destroy(TC.transform.parent.parent.gameObject);

                
                BirdSpyCollectable BSC = TCGO.GetComponentInChildren<BirdSpyCollectable>();
                if (BSC)
                {
                    Destroy(BSC.transform.parent.gameObject);
                }
                                               
            }
        }

        // Workers start from the current last track piece.
        m_WorkerTeam.Init(this, m_Track, m_Track.GetLastTrackPiece());
        m_InputLogic.Init(m_Track, this, m_DebugUseSwipeTouchMechanic);
        m_Timer.StartTimer();

        m_Track.CanUpdate = true;

        ShowIconsAndUIs(true);

        m_TrainPowerUpIcon.SkipUpdate = false;
        m_AddExtraWorkerIcon.SkipUpdate = false;
        m_RewindIcon.SkipUpdate = false;
        m_PauseIcon.SkipUpdate = false;
        m_IgnoreApplicationPause = false;

        ShowTrainPowerUpIcon(true);

        m_TrainPowerUpIcon.SetCoinAmount(m_Train.ComputeTotalCoinCostForAllPowers());
    }

    public void ShowWoodStock(bool b)
    {
        m_WoodStock.ShowMe(b);
    }

    public void ShowScore(bool b)
    {
        m_Score.ShowMe(b);
    }

    /// <summary>
    /// Shows or hides the in-game HUD together, and always hides the treasure icon. Hiding also
    /// hides the rewind and add-worker icons, while showing leaves those to their own callers.
    /// Puzzle levels then hide score, passenger count and wood, and show and size the letter UI.
    /// </summary>
    void ShowIconsAndUIs(bool b)
    {
        if (m_DemoMode)
        {
            return;
        }

        ShowTrainPowerUpIcon(b);
        ShowPauseIcon(b);
        
        m_Score.ShowMe(b);
        m_PassengerCollectedInGameUI.ShowMe(b);
        m_WoodStock.ShowMe(b);
        m_TreasureIcon.gameObject.SetActive(false);

        if (!b)
        {
            ShowTrainPowerUpIcon(b);
            ShowRewindIcon(b);
            ShowAddExtraWorkerIcon(b);
        }

        if (m_PuzzleLevel)
        {
            m_Score.ShowMe(false);
            m_PassengerCollectedInGameUI.ShowMe(false);

            m_LetterCollectedInGameUI.Show(true);
            m_LetterCollectedInGameUI.InitCount(m_PuzzleLetters.Count);

            m_WoodStock.ShowMe(false);
        }
    }

    /// <summary>
    /// Snaps each terrain piece to grid coordinates and places it on the level cylinder; a local x
    /// of 20 with an edit gap of 10 becomes column 2. All pre-placed track pieces except the start
    /// track are then added as built, isolated pieces not flagged as gameplay-placed, and connected
    /// ones are made non-rewindable.
    /// </summary>
    private void InitLevel()
    {
        Level l = m_Level;

        List<ggEventListHolder> backgroundEvents = new List<ggEventListHolder>();

        var aList = l.gameObject.transform.GetComponentsInChildren <TerrainPiece>();

        foreach (TerrainPiece p in aList)
        {
            var localPos = p.gameObject.transform.localPosition;
            var posReal = new Vector2(localPos.x / m_Level.m_GapBetweenEachPieceWhenEditing.x, localPos.z / m_Level.m_GapBetweenEachPieceWhenEditing.z);
            PlacePiece(p, posReal, 0, 0);

            // collect the startup events of the background building pieces
            if (p.m_TerrainType == TerrainPiece.TerrainType.Building && p.m_EventListToRandomlyPlayAtStartup != null)
            {
                backgroundEvents.Add(p.m_EventListToRandomlyPlayAtStartup);
            }
        }

        // Play random events
        if (backgroundEvents.Count > 0)
        {
            // About one draw per five buildings, with at least one; 12 buildings give 2 draws.
            // Draws are independent, so the same event list can be applied twice.
            int maxIter = Mathf.Max(1, backgroundEvents.Count / 5);

            for (int z = 0; z < maxIter; ++z)
            {
                int index = UnityEngine.Random.Range(0, backgroundEvents.Count);
                backgroundEvents[index].Apply();
            }
        }

        // The start track begins the connected list and is kept out of the isolated pieces below.
        m_Track.InitConnectedTrackInfoList(l.m_StartTrack);

        List<TrackPiece> tpList = new List<TrackPiece>(l.gameObject.transform.GetComponentsInChildren <TrackPiece>());

        tpList.Remove(l.m_StartTrack);
        l.m_StartTrack.SetBuildDone();

        foreach(TrackPiece p in tpList)
        {
            m_Track.AddIsolatedTrackPiece(p, false);

            p.UpdateOrgPosition();
            p.SetBuildDone();
            
            p.UnSetGamePlayPlacedTrack();

            if (p.IsConnected())
            {
                p.UnSetCanBeRewind();
            }
        }
    }

    /// <summary>
    /// Wires the train to this instance, the debug display flag, the end-game acceleration
    /// multiplier and the coin vacuum prefab.
    /// </summary>
    void FinishTrainInit()
    {
        int trackCount = m_Level.m_StartTrackOffset;
        
        if (trackCount >= m_Track.GetCount())
        {
            trackCount = m_Track.GetCount() - 1;
        }

        m_Train.SetGameLogic(this);
        m_Train.DebugDisplay = m_DebugDisplay;
        m_Train.m_AccelerationMultiplier = m_TrainAccelerationMultiplierOnEndGame;

        m_Train.CoinVacuumPrefab = m_TrainCoinVacuumPrefab;

        if (m_DemoMode)
        {
            ggGameObject.ShowRecursively(m_Train.gameObject, false);
        }
    }

    /// <summary>
    /// Repeats the same prefab; for example, 3 carriages plus 2 extra gives 5 entries.
    /// </summary>
    private void CheckCarriages(Carriage carriagePrefab, int carriageCountOnTrain, int extraCarriageCount)
    {
        int count = carriageCountOnTrain + extraCarriageCount;

        m_CarriagePrefabList = new List<Carriage>(count);

        for (int i = 0; i < count; ++i)
        {
            m_CarriagePrefabList.Add(carriagePrefab);
        }
    }


    /// <summary>
    /// Appends a running index to each carriage's name so the instances differ.
    /// </summary>
    void InitCarriages()
    {
        int c = 0;
        foreach (Carriage pref in m_CarriagePrefabList)
        {
            Carriage carriage = (Carriage)Instantiate(pref);

            carriage.SetGameLogic(this);

            carriage.gameObject.name += c.ToString();

            m_Train.AddCarriage(carriage);

            ++c;
        }
    }
    
    /// <summary>
    /// The base rotation is set before the extra spin about local up. The lift along local up
    /// happens only for positive offsets.
    /// </summary>
    public void PlacePiece(GameObject piece, Vector3 pos, Quaternion rot, float yRot, float offsetY) 
    {
        piece.transform.localRotation = rot;
        piece.transform.localPosition = pos;

        piece.transform.localRotation *= Quaternion.AngleAxis(yRot, Vector3.up);
        if (offsetY > 0)
        {
            ggTransform.MoveLocalUp(piece.transform, offsetY);
        }
    }

    /// <summary>
    /// Maps grid coordinates to a point on a cylinder around the x axis, with x choosing the column
    /// and y the angle. With 7.5-degree steps, spacing 10 and scale (1, 75, 75), the input (2, 12)
    /// gives 90 degrees and a position of about (20, 0, 75).
    /// </summary>
    public Vector3 GetSpawnPiecePosition(Vector2 pos)
    {
        float angle = pos.y * m_RotStep;

        float arad = Mathf.Deg2Rad * angle ;
        float c = Mathf.Cos(arad);
        float s = Mathf.Sin(arad);

        Vector3 sp = new Vector3(pos.x * m_StraightTrackSize.x, c, s);
        return Vector3.Scale(sp, m_PieceScale);
    }

    /// <summary>
    /// Tilts the piece by the same angle about x so that it lies on the cylinder's surface.
    /// </summary>
    public Quaternion GetSpawnPieceRotation(Vector2 pos)
    {
        float angle = pos.y * m_RotStep;
        return Quaternion.AngleAxis(angle, Vector3.right);
    }

    /// <summary>
    /// Also records the grid position on the piece and registers it with the level.
    /// </summary>
    public void PlacePiece(TerrainPiece piece, Vector2 pos, float yRot, float offsetY)
    {
        PlacePiece(piece.gameObject, GetSpawnPiecePosition(pos), GetSpawnPieceRotation(pos), yRot, offsetY);

        piece.OrgPosition = pos;

        m_Level.RegisterTerrainPiece(piece);
    }

    /// <summary>
    /// Starts the final run: the camera tracks the train, slow-down is off, and input and gameplay
    /// icons are disabled. It does not clear m_InGame; only Cleanup does.
    /// </summary>
    public void EndGame()
    {
        m_Camera.TrackTrain();
        m_Train.DisableSlowDown();
        MoveTrainAtConstantSpeed();
        IgnoreInput(true);
        
        ShowAddExtraWorkerIcon(false);
        ShowRewindIcon(false);
        ShowTrainPowerUpIcon(false);

        JustInCaseRemovePrevCurrentTutorial();
    }

    public void AccelerateTrain()
    {
        m_Train.AnimateCurrentSpeed();
    }

    public void TrainCanNotCrash()
    {
        m_Train.CanNotCrash();
    }

    void MoveTrainAtConstantSpeed()
    {
        m_Train.MoveAtConstantSpeed();
    }

    void Cleanup()
    {
        // Shared teardown for win, crash and secret-level endings. m_InGame becomes false, so any
        // later ending call returns early. Tutorials are hidden first, as hiding one shows the rewind icon again.
        if (currentTutorial != null)
        {
            ShowTutorial(currentTutorial, false);
        }

        if (prevCurrentTutorial != null)
        {
            ShowTutorial(prevCurrentTutorial, false);
        }

        m_IgnoreApplicationPause = true;
        m_InGame = false;
        m_Timer.Stop();
        m_Train.PlaySound(false);
        m_Train.StopAnim();
        m_Train.enabled = false;
  
        m_Camera.StopUpdate();
        m_InputLogic.StopUpdate();
        m_WorkerTeam.Stop();

        m_PauseIcon.ShowSelf(false);
        ShowTrainPowerUpIcon(false);
        m_RewindIcon.ShowMe(false);
        m_AddExtraWorkerIcon.ShowMe(false);
    }

    public bool InGame()
    {
        return m_InGame;
    }

    /// <summary>
    /// Puzzle levels report missing, right-order or wrong-order letters; other levels report a win
    /// with passengers, treasure and special passenger. Only a right-order puzzle raises the puzzle
    /// count.
    /// </summary>
    public void ReachedEndLevelStation() 
    {
        if (!m_InGame)
        {
            return;
        }

        Cleanup();

        if (AreWePlayingAPuzzleLevel())
        {
            EndOfGameUI.State s = EndOfGameUI.State.NotCollectedAllPuzzle;

            if (HasPuzzleBeenCollectedRightOrder())
            {
                s = EndOfGameUI.State.CollectedAllPuzzleRightOrder;
            }
            else if (HasPuzzleBeenCollectedWrongOrder())
            {
                s = EndOfGameUI.State.CollectedAllPuzzleWrongOrder;
            }

            m_EndOfGameUI.SetState(this, s, m_PuzzleWordCollected, m_CollectedTreasure);

            if (s == EndOfGameUI.State.CollectedAllPuzzleRightOrder)
            {
                GameApplication.IncrementNumberOfPuzzleCollected();
            }
        }
        else
        {
            m_EndOfGameUI.SetState(this, EndOfGameUI.State.Won, m_PassengerCount, m_SrcPassengerList, m_TutorialMode, m_CollectedTreasure, m_CollectedSpecialPassenger);
            m_PassengerCollectedInGameUI.ShowMe(false);
        }

        if (m_CollectedSpecialPassenger != null)
        {
            GameApplication.SetSpecialPassengerCollected(m_SpecialPassengerIndex, m_SpecialPassengerDesc);
        }
        
        GameApplication.IncrementNumberOfTrackPlacedInThisLevel(m_NumberOfTrackPlacedInThisLevel);
    }
    
    /// <summary>
    /// Crash ending: the crash animation and sad workers are set before Cleanup stops the train and
    /// the team.
    /// </summary>
    public void TrainCrashed() 
    {
        if (!m_InGame)
        {
            return;
        }

        m_Train.CrashMe();

        m_WorkerTeam.SetWorkersState(Worker.State.Sad);

        Cleanup();

        m_EndOfGameUI.SetState(this, EndOfGameUI.State.TrainCrashed, 0, null, m_TutorialMode, null, null);
    }

    public void IgnoreInput(bool b)
    {
        m_InputLogic.enabled = !b;
    }

    /// <summary>
    /// Main preview and its validity. Secondary previews are created only when
    /// m_DebugShowSingleTrackOption is false.
    /// </summary>
    private TrackPiece  m_PreviewTrackPiece;
    private bool        m_PreviewTrackPieceValid;
    private TrackPiece  m_SecondaryPreview1TrackPiece;
    private TrackPiece  m_SecondaryPreview2TrackPiece;
    /// <summary>
    /// Set on the first committed piece, which starts the train.
    /// </summary>
    private bool        m_TrainStarted;
    /// <summary>
    /// Counted in AddPreviewedTrackPiece and added to the saved total when the end station is
    /// reached.
    /// </summary>
    private int         m_NumberOfTrackPlacedInThisLevel;

    /// <summary>
    /// The main preview is destroyed only when asked; otherwise it is just dropped, as after it
    /// joins the track. Secondary previews are always destroyed, and the direction reset forces the
    /// next swipe to rebuild.
    /// </summary>
    public void ResetPreviewOffPosUnset(bool destroyPreviewTrackPiece)
    {
        // destroy previews game objects (and by extension related game logic components)
        if ((destroyPreviewTrackPiece) 
            && (m_PreviewTrackPiece != null))
        {
            DestroyImmediate(m_PreviewTrackPiece.gameObject);
        }

        m_PreviewTrackPiece = null;

        if (m_SecondaryPreview1TrackPiece != null)
        {
            DestroyImmediate(m_SecondaryPreview1TrackPiece.gameObject);
        }

        m_SecondaryPreview1TrackPiece = null;

        if (m_SecondaryPreview2TrackPiece != null)
        {
            DestroyImmediate(m_SecondaryPreview2TrackPiece.gameObject);
        }

        m_SecondaryPreview2TrackPiece = null;

        m_PreviewCurDir = TrackPiece.CurrentDirection.None;
    }
    private bool m_RestartTrainWhenAddingPreviewedTrackPiece = true;

    public void SetRestartTrainWhenAddingPreviewedTrackPiece(bool b)
    {
        m_RestartTrainWhenAddingPreviewedTrackPiece = b;
    }

    /// <summary>
    /// Stops the three gameplay icons from updating for 0.2 seconds after a track is committed.
    /// </summary>
    IEnumerator IgnoreGamePlayIconsForOneFrame()
    {
        m_RewindIcon.SkipUpdate = true;
        if (m_AddExtraWorkerIcon)
        {
            m_AddExtraWorkerIcon.SkipUpdate = true;
        }
        m_TrainPowerUpIcon.SkipUpdate = true;
        
        yield return new WaitForSeconds(0.2f);
        
        m_RewindIcon.SkipUpdate = false;
        if (m_AddExtraWorkerIcon)
        {
            m_AddExtraWorkerIcon.SkipUpdate = false;
        }
        m_TrainPowerUpIcon.SkipUpdate = false;
    }
    
    /// <summary>
    /// Pauses the train at the end of the frame, after AddPreviewedTrackPiece has finished.
    /// </summary>
    IEnumerator PauseTrainCo()
    {
        yield return new WaitForEndOfFrame();
        
        PauseTrain(true);
    }

    /// <summary>
    /// Commits the main preview. It may play the rewind intro, starts the train on first use, pays
    /// for the piece, and hands it to the workers either to build at once or after preparing the
    /// terrain.
    /// </summary>
    public void AddPreviewedTrackPiece()
    {
        if (m_PreviewTrackPiece == null)
        {
            return;
        }
        
        StartCoroutine(IgnoreGamePlayIconsForOneFrame());
        
        bool ignoreFollowingPart = false;
        
        
        // proposeRewind was set when the last preview was invalid. Committing it pulses the rewind
        // icon and arms the end-of-track prefab for when that piece is built.
        if (proposeRewind)
        {            
            if(m_hackHackAllowRewindTutorial && currentTutorial == null && prevCurrentTutorial == null && !m_HideRewindIcon)
            {
                // The counter starts at 3 and drops by one per showing, so the intro appears at
                // most three times: at 3, 2 and 1, after which 0 stays 0.
                int countEntryRewind = PlayerPrefs.GetInt("NewShowRewindIntroTutorial", 3);
                if(countEntryRewind > 0)
                {
                    PlayerPrefs.SetInt("NewShowRewindIntroTutorial", countEntryRewind-1);
                }
                else
                {
                    PlayerPrefs.SetInt("NewShowRewindIntroTutorial", 0);
                }

                if(countEntryRewind > 0)
                { 
                     m_RewindIcon.ShowRewindIntroTutorial();
                    ShowPauseIcon(false);
                    StartCoroutine(PauseTrainCo());
                    // Prevents the train restart below, so the train stays paused behind the
                    // intro.
                    ignoreFollowingPart = true;
                }
            }
            
            proposeRewind = false;
            m_RewindIcon.PulseIcon();

			m_SpawnEndOfTrackGameOverPrefab = true;
        }

        if (!m_TrainStarted)
        {
            m_TrainStarted = true;
            m_Train.StartTrain(m_PlayStartTrainSound);
            m_PlayStartTrainSound = false;

            ShowRewindIcon(true);
            ShowAddExtraWorkerIcon(true);
            ShowTrainPowerUpIcon(true);
        }

        // A train paused before this commit is resumed, unless the rewind intro just paused it or
        // restarting was switched off.
        if (!ignoreFollowingPart && m_RestartTrainWhenAddingPreviewedTrackPiece && m_Train.IsPaused())
        {
            PauseTrain(false);
        }

        bool removePreview = false;

        if (m_PreviewTrackPiece != null)
        {
            // m_DebugCanLayoutInvalidTrack defaults to true, so invalid previews are committed
            // too.
            if (m_DebugCanLayoutInvalidTrack || m_PreviewTrackPieceValid)
            {
                m_Track.AddIsolatedTrackPiece(m_PreviewTrackPiece, true);

                m_NumberOfTrackPlacedInThisLevel++;

                if (!m_PuzzleLevel)
                {
                    // Outside puzzle levels the piece costs wood. When Spend reports false, a
                    // fixed coin cost from the global settings is charged and the wood display
                    // blinks.
                    bool valid = m_WoodStock.Spend(m_PreviewTrackPiece.m_BuildCost);
                
                    if (!valid)
                    {
                        m_Score.Spend(m_GlobalSettingsPrefab.m_TrackCoinCostWhenRanOutOfWood);
                        
                        m_WoodStock.StartBlinking(0.15f);
                    }
                }

                // Now m_PreviewTrackPiece contains the piece!
                m_PreviewTrackPiece.Preview(false, m_Track);

                // the level need to notify the selected "terrain piece" that there is a track above
                // and then grab the linked terrain piece
                TerrainPiece TP = m_Level.SetParentTerrainOnTrackPiece(m_PreviewTrackPiece);

                // if the terrain piece is in "grass" or in "forest", we need to be sure it has been assigned
                // to a worker. If not, we need to ask a worker to prepare it
                if (TP.m_BuildForceFactor > 0)
                {
                    // PREPARE TERRAIN
                    PrepareTerrainCorout(TP);
                }
                else
                {
                    // Zero build force: the terrain is swapped, the track reparented and built
                    // now. Only this path clears the preview through removePreview;
                    // PrepareTerrainCorout clears it itself.
                    m_Level.SwitchTerrainPiece(m_PreviewTrackPiece, TP);	

                    // this tile needs no preparation, we can build on it right away..
                    m_PreviewTrackPiece.UpdateParent();
                    m_WorkerTeam.Build(m_PreviewTrackPiece);
                    
                    removePreview = true;
                }
            }
        }

        if (removePreview)
        {
            ResetPreviewOffPosUnset(false);
        }
    }

    private void PrepareTerrainCorout(TerrainPiece TP)
    {
        // player has to wait for the worker to come back and build the track.
        // as long as it's preparing the track we need to hide the preview (it would become 
        // invalid if we wait to switch train and ask some other worker to build this track..)
        m_WorkerTeam.PrepareTerrain(TP, m_PreviewTrackPiece);
        
        // We hide the track so the end user can't place another track before the worker is done with this track
        // otherwise the worker will have nothing send back!
        ResetPreviewOffPosUnset(false);
    }

    /// <summary>
    /// Discards the result code of ShowTrackPiecePreviewsRetCode.
    /// </summary>
    public void ShowTrackPiecePreviews(Vector2 dir)
    {
        ShowTrackPiecePreviewsRetCode(dir);
    }

    private const float     INPUT_THRESHOLD = 0.5f;
    private TrackPiece      DBG_LastTrackPiece;

	/// <summary>
	/// Set by each rebuilt main preview; read and cleared when that preview is committed.
	/// </summary>
	private bool proposeRewind = false;
    /// <summary>
    /// The last two swipe directions. currCD also picks the end-of-track prefab.
    /// </summary>
    private TrackPiece.CurrentDirection lastCD = TrackPiece.CurrentDirection.None;
    private TrackPiece.CurrentDirection currCD = TrackPiece.CurrentDirection.None;
    
    /// <summary>
    /// Turns a swipe into a direction and rebuilds the previews on the next terrain piece. It
    /// returns 0 on success or an unchanged direction; otherwise 1 means no piece ahead, 2 no track
    /// allowed, 3 workers cannot build there, 4 track already present, 5 direction not allowed, and
    /// 6 no matching track piece.
    /// </summary>
    private int ShowTrackPiecePreviewsRetCode(Vector2 dir)
    {
        float hor = Vector2.Dot(dir, Vector2.right);
        float ver = Vector2.Dot(dir, Vector2.up);

        // find the last track piece
        TrackPiece lastTP = m_Track.GetLastTrackPiece();
        if (DBG_LastTrackPiece != lastTP)
        {
            DBG_LastTrackPiece = lastTP;
        }

        // The stronger axis wins and must reach 0.5, and weaker swipes fall back to Up. For
        // example, (0.3, 0.1) gives Up and (-0.8, 0.6) gives Left.
        TrackPiece.CurrentDirection toDir = TrackPiece.CurrentDirection.Up;

        if (Mathf.Abs(hor) > Mathf.Abs(ver))
        {
            if (hor <= -INPUT_THRESHOLD)
            {
                toDir = TrackPiece.CurrentDirection.Left;
            }
            else if (hor >= INPUT_THRESHOLD)
            {
                toDir = TrackPiece.CurrentDirection.Right;
            }           
        }
        else
        {
            if (ver <= -INPUT_THRESHOLD)
            {  
                toDir = TrackPiece.CurrentDirection.Down;
            }
            else if (ver >= INPUT_THRESHOLD)
            {  
                toDir = TrackPiece.CurrentDirection.Up;
            }           
        }

		// Two Down swipes in a row tell the camera the track heads down. This runs before any
		// early return below.
		lastCD = currCD;
		currCD = toDir;
		bool consecutiveDown = lastCD == TrackPiece.CurrentDirection.Down && currCD == TrackPiece.CurrentDirection.Down;
		m_Camera.IsGoingDown(consecutiveDown);
		

        // find the terrain piece ahead (if there is one)
        TerrainPiece ahead = lastTP.GetNextTerrainPiece(m_Level);

        if (ahead == null)
        {
            return 1;
        }

        if (!ahead.CanHaveTrack)
        {
            // the next terrain piece can not have track on it (river, bridge..)
            return 2;
        }

        if (!m_WorkerTeam.CanBuildOnTerrainType(ahead.m_TerrainType))
        {
            // this terrain is using more wood to build than we have... well the worker won't go there!
            return 3;
        }

        if (ahead.GetChildTrackPiece() != null)
        {
            // there is already a track in this terrain piece
            return 4;
        }

        if (!lastTP.IsDirectionValid(toDir))
        {
            // that U-TURN is not allowed
            return 5;
        }

        // find out the other way (remains also not the reversed way)
        TrackPiece.CurrentDirection otherDir1 = TrackPiece.CurrentDirection.None;
        TrackPiece.CurrentDirection otherDir2 = TrackPiece.CurrentDirection.None;

        lastTP.GetOther2PossibleDirections(ref otherDir1, ref otherDir2);

        // only rebuild the previews when there is none yet or the direction changed
        if ((m_PreviewCurDir == TrackPiece.CurrentDirection.None)
            || (toDir != m_PreviewCurDir))
        {
            bool valid = true;

            PreviewTrackPiece(ref m_PreviewTrackPiece, lastTP, toDir, true, valid);

            if (m_PreviewTrackPiece == null)
            {
                return 6;
            }

            // Validity is judged on the instantiated preview piece.
            valid = ahead.CanAddTrackTo(m_Level, m_WorkerTeam, m_PreviewTrackPiece, toDir);

            // With red display off, every main preview gets the white texture; with it on, invalid
            // ones get the red texture.
            bool showAsRedInvalid = m_ShowInvalidTrackInRed ? valid : true;
            
            m_PreviewTrackPiece.SetMaterialTexture(
                showAsRedInvalid ? m_GlobalSettingsPrefab.m_ValidTrackWhiteTexture : m_GlobalSettingsPrefab.m_InvalidTrackRedTexture);
            
            // An invalid preview proposes a rewind, unless the terrain opts out or the
            // neighbouring target terrain already holds a dynamic track piece.
            proposeRewind = !valid;
            
            // no rewind is proposed if the adjacent target terrain piece
            // already holds a dynamic track piece
            TerrainPiece adjacentTargetTerrainPiece = ahead.GetTargetTerrainPiece(m_Level, toDir);
            
            if (ahead.m_Hack_DoNotProposeRewind)
            {
                proposeRewind = false;
            }

            if (adjacentTargetTerrainPiece 
                && adjacentTargetTerrainPiece.ContainsDynamicTrackPiece())
            {
                proposeRewind = false;
            }

            m_PreviewTrackPieceValid = valid;

            // Secondary previews for the remaining directions. The first one made goes into slot 2
            // and later ones into slot 1, where PreviewTrackPiece destroys whatever that slot
            // held.
            if (!m_DebugShowSingleTrackOption)
            {
                // we are also going to preview the secondary tracks
                bool secondaryPreviewSet = false;

                if (toDir != lastTP.GetDirection())
                {
                    TrackPiece prevTP = GetSecondaryTP(secondaryPreviewSet);

                    PreviewTrackPiece(ref prevTP, lastTP, lastTP.GetDirection(), false, valid);

                    valid = ahead.CanAddTrackTo(m_Level, m_WorkerTeam, prevTP, lastTP.GetDirection());

                    if (!valid)
                    {
                        prevTP.SetInvalidMaterialColor(m_InvalidMaterialColor);
                    }

                    SetSecondaryTP(secondaryPreviewSet, prevTP);
                    secondaryPreviewSet = true;
                }

                if (toDir != otherDir1)
                {
                    TrackPiece prevTP = GetSecondaryTP(secondaryPreviewSet);

                    PreviewTrackPiece(ref prevTP, lastTP, otherDir1, false, valid);

                    valid = ahead.CanAddTrackTo(m_Level, m_WorkerTeam, prevTP, otherDir1);

                    if (!valid)
                    {
                        prevTP.SetInvalidMaterialColor(m_InvalidMaterialColor);
                    }

                    SetSecondaryTP(secondaryPreviewSet, prevTP);
                    secondaryPreviewSet = true;
                }

                if (toDir != otherDir2)
                {
                    TrackPiece prevTP = GetSecondaryTP(secondaryPreviewSet);

                    PreviewTrackPiece(ref prevTP, lastTP, otherDir2, false, valid);

                    valid = ahead.CanAddTrackTo(m_Level, m_WorkerTeam, prevTP, otherDir2);

                    if (!valid)
                    {
                        prevTP.SetInvalidMaterialColor(m_InvalidMaterialColor);
                    }

                    SetSecondaryTP(secondaryPreviewSet, prevTP);
                    secondaryPreviewSet = true;
                }
            }
        }

        return 0;
    }

    private TrackPiece GetSecondaryTP(bool firstSecondaryPreviewSet)
    {
        return firstSecondaryPreviewSet ? m_SecondaryPreview1TrackPiece : m_SecondaryPreview2TrackPiece;
    }

    private void SetSecondaryTP(bool firstSecondaryPreviewSet, TrackPiece prevTP)
    {
        if (firstSecondaryPreviewSet)
        {
            m_SecondaryPreview1TrackPiece = prevTP;
        }
        else
        {
            m_SecondaryPreview2TrackPiece = prevTP;
        }
    }

    /// <summary>
    /// Finds a track piece that fits the end of the last piece in the requested direction, using
    /// the terrain's replacement set when it has one. It spawns the piece at the terrain's grid
    /// position with renderers off. If nothing fits, input updates stop and the ref is left
    /// unchanged.
    /// </summary>
    private void PreviewTrackPiece(ref TrackPiece previewTrackPiece, TrackPiece lastTP, TrackPiece.CurrentDirection toDir, bool mainPreview, bool valid)
    {
        // we are about to move to the next track, so let's get a handle on the
        // piece in front of the train (so in "last")
        TerrainPiece ahead = lastTP.GetNextTerrainPiece(m_Level);

        Vector2 orgPosition = ahead.OrgPosition;

        m_Level.UseSecondaryTrackSet(ahead.m_ReplacementTrackPieceSetPrefab);

        // Find out where we can move next
        Vector3 lpe = -lastTP.GetLocalPathEnd();

        bool invert = false;

        TrackPiece tp = m_Level.FindTrackPiece(lpe, toDir, ref invert);

        if (tp != null)
        {
            if (previewTrackPiece != null)
            {
                DestroyImmediate(previewTrackPiece.gameObject);
            }

            previewTrackPiece = (TrackPiece)Instantiate(tp);

            PlacePiece(previewTrackPiece.gameObject, GetSpawnPiecePosition(orgPosition), GetSpawnPieceRotation(orgPosition), 0, previewTrackPiece.m_PlacePieceYOffset);
            previewTrackPiece.Preview(true, mainPreview, m_Track);
            previewTrackPiece.OrgPosition = orgPosition;

            // FindTrackPiece reports through invert that the match fits only with its path
            // reversed.
            if (invert)
            {
                previewTrackPiece.InvertPath(false);
            }

            if (mainPreview)
            {
                m_PreviewCurDir = toDir;
            }

            previewTrackPiece.InstantiateArrowTrackUI(mainPreview, valid);

            ggUtils.EnableRenderers(previewTrackPiece.gameObject, false);
        }
        else
        {
            m_InputLogic.StopUpdate();
        }
    }

    /// <summary>
    /// A zero bonus is ignored; otherwise the amount is scaled, so 5 coins with multiplier 2 adds
    /// 10.
    /// </summary>
    public void CollectCoin(int bonusCoin)
    {
        if (bonusCoin == 0)
        {
            return;
        }

        m_Score.Collect(bonusCoin * CoinCollectedMultiplier);
    }

    /// <summary>
    /// Each call pays m_CoinCollectedPerPassenger times count times the multiplier; for example, 15
    /// × 2 × 1 = 30.
    /// </summary>
    public void CollectPassenger(int passengerCount, Passenger passenger)
    {
        m_PassengerCount += passengerCount;

        m_SrcPassengerList.Add(passenger);

        m_Score.Collect(m_CoinCollectedPerPassenger * passengerCount * CoinCollectedPerPassengerMultiplier);

        if (passenger.GetIsASpecialPassenger())
        {
            CollectSpecialPassenger(passenger);
        }

        m_PassengerCollectedInGameUI.UpdateText(m_PassengerCount, passenger);
    }

    /// <summary>
    /// Wood pickups are ignored in puzzle levels, where the wood UI is hidden.
    /// </summary>
    public void CollectWood(int wood)
    {
        if (wood == 0)
        {
            return;
        }

        // I need to clam down the wood firework for puzzle level.. cool looking but not very human readable :)
        if (m_PuzzleLevel)
        {
            return;
        }

        m_WoodStock.Collect(wood);
    }

    /// <summary>
    /// For any count other than exactly one it logs an error and returns null. Callers cast the
    /// result, so the field they assign stays null.
    /// </summary>
    public Object GetUniqueObjectOfType(System.Type type)
    {
        Object[] ObjectFound = FindObjectsOfType(type);
        if (ObjectFound == null)
        {
            Debug.LogError("Missing object " + type);
            return null;
        }

        if (ObjectFound.Length != 1)
        {
            Debug.LogError("Multiple object " + type);
            return null;
        }

        return ObjectFound[0]; // get the first one
    }

    /// <summary>
    /// Building is also refused right after the camera's auto panning stops.
    /// </summary>
    public bool CanBuildNewTrack()
    {
        return (m_WorkerTeam.CanBuildNewTrack() && !m_Camera.HaveJustStoppedAutoPanning());
    }

    public void PrepareToWinGame()
    {
        m_WorkerTeam.PrepareToWinGame();
    }

    public TrackPiece.CurrentDirection GetCurrentDirection()
    {
        return m_Track.GetLastTrackPiece().GetDirection();
    }

    public Transform GetLastValidTrackPieceTransform() 
    {
        return m_Track.GetLastValidTrackPiece().transform;
    }

    public TrackPiece GetLastValidTrackPiece() 
    {
        return m_Track.GetLastValidTrackPiece();
    }

    public int GetTrackLength()
    {
        return m_Track.GetTrackLength();
    }

    public Train.TrainType GetTrainType()
    {
		return m_Train.m_TrainType;
    }
    
	public Vector3 GetTrainPosition()
	{
		return m_Train.transform.position;
    }

	public Transform GetTrainTransform()
	{
		return m_Train.transform;
	}

    public void AddExtraWorker(Worker w, bool initTransform)
    {
        m_WorkerTeam.AddExtraWorker(w, initTransform);
    }

    public bool CanSpend(int i)
    {
        return m_Score.CanSpend(i);
    }

    public void SpendCoin(int i)
    {
        m_Score.Spend(i);
    }

    public Transform GetEndOfTrainTransform()
    {
        return m_Train.GetEndOfTrainTransform();
    }

    public Quaternion GetEndOfTrackRotation()
    {
        return m_Track.GetEndOfTrackRotation();
    }

    public Vector3 GetEndOfTrackPosition()
    {
        return m_Track.GetEndOfTrackPosition();
    }

    public Vector3 GetEndOfCurrentlyBuiltTrackPosition()
    {
        return m_Track.GetLastTrackWeHaveBuiltEndOfTrackPosition();
    }

    public bool IsEndOfCurrentlyBuiltTrackPositionValid()
    {
        return m_Track.IsLastTrackWeHaveBuiltValid();
    }

    /// <summary>
    /// Prefers the end of the last built track when it is valid, and otherwise uses the overall
    /// track end.
    /// </summary>
    public Vector3 Get_THE_EndOfTrackPosition()
    {
        return IsEndOfCurrentlyBuiltTrackPositionValid() ? GetEndOfCurrentlyBuiltTrackPosition() : GetEndOfTrackPosition();
    }

    public float GetTrackAverageBuildSpeed()
    {
        return m_Track.GetAverageBuildSpeed();
    }

    public float ComputeRealTrackLengthFrom(int curTrackIndex, Vector3 pos)
    {
        return m_Track.ComputeRealTrackLengthFrom(curTrackIndex, pos);
    }

    public float GetAverageBuildSpeed()
    {
        return m_Track.GetAverageBuildSpeed();
    }

    public void UpdateCameraSlowDown(float f)
    {
        m_Camera.SetSlowDown(f);
    }

    public void BlinkCoinUI(int blinkCount, float blinkDuration)
    {
        m_Score.Blink(blinkCount, blinkDuration);
    }

    private float m_OldTimeScale;
    private bool m_Paused;

    /// <summary>
    /// Saves the time scale and freezes time. Unpause restores the saved value, so the two calls
    /// must alternate.
    /// </summary>
    public void Pause()
    {
        m_OldTimeScale = Time.timeScale;
        Time.timeScale = 0.0f;

        m_Paused = true;

        if (m_Train)
        {
            m_Train.PlaySound(false);
        }

        m_InputLogic.StopUpdate();
    }

    public void Unpause()
    {
        Time.timeScale = m_OldTimeScale;

        m_Paused = false;

        if (m_Train)
        {
            m_Train.PlaySound(true);
        }

        m_InputLogic.AllowUpdate();
    }

    public void ShowPauseIcon(bool b)
    {
        if (m_PauseIcon)
        {
            m_PauseIcon.ShowSelf(b);
        }
    }

    /// <summary>
    /// The gates run in order. A level-wide hide forces b to false, the startup skip flag swallows
    /// one show request, and nothing happens before the train starts. When reshowRewindIcon is
    /// false, a show request only sets it back to true; hide requests pass this last gate.
    /// </summary>
    public void ShowRewindIcon(bool b)
    {
		if (m_HideRewindIcon)
        {
			b = false;
        }

        if (b && m_hackHackSkipShowRewindIconAtStartup)
        {
            m_hackHackSkipShowRewindIconAtStartup = false;
            return;
        }

        if (m_Train && (!m_Train.HasTrainStarted()))
        {
            return;
        }
        
        if (b && !reshowRewindIcon)
        {
            reshowRewindIcon = true;
			return;
        }

        if (m_RewindIcon)
        {
            m_RewindIcon.ShowMe(b);
        }
    }

    /// <summary>
    /// Does nothing when the icon was disabled, the level turns it off, or no worker has been
    /// unlocked yet.
    /// </summary>
    public void ShowAddExtraWorkerIcon(bool b)
    {
        if (m_AddExtraWorkerIcon == null)
        {
            return;
        }

        if (!m_ShowAddExtraWorkerIcon)
        {
            return;
        }

        if (!GameApplication.HasAWorkerBeenUnlocked())
        {
            return;
        }

        if (m_AddExtraWorkerIcon)
        {
            m_AddExtraWorkerIcon.ShowMe(b);
        }
    }

    /// <summary>
    /// Ignored while HideThenShowTrainPowerUpIcon runs; ForceShowTrainPowerUpIcon bypasses that
    /// check.
    /// </summary>
    public void ShowTrainPowerUpIcon(bool b)
    {
        if (inHideThenShowTrainPowerUpIcon)
        {
            return;
        }

        ForceShowTrainPowerUpIcon(b);
    }

    /// <summary>
    /// The icon stays hidden when the level hides it, the train has no powers, or the powers ran
    /// out.
    /// </summary>
    public void ForceShowTrainPowerUpIcon(bool b)
    {
        if (m_HidePowerupIcon)
        {
            b = false;
        }

        if (m_Train && m_Train.GetPowerCount() == 0)
        {
            b = false;
        }

        if (m_HideTrainPowerupIconFromNowOn)
        {
            b = false;
        }

        if (m_TrainPowerUpIcon)
        {
            m_TrainPowerUpIcon.ShowMe(b);
        }
    }

    public void UseWorkerPowerUp()
    {
        Debug.LogWarning("UseWorkerPowerUp THIS SHOULD NEVER BE CALLED ANYMORE !!!");
    }

    private bool m_InTrainPowerup;
    private bool m_HideTrainPowerupIconFromNowOn;

    /// <summary>
    /// When the first power has no uses left, the icon is hidden for the rest of the level. While
    /// m_InTrainPowerup is set, showing or hiding a tutorial also pauses or unpauses the game.
    /// </summary>
    public void UseTrainPowerUp()
    {
        float howLong = 0;

        if (m_Train.UsePowerUps(ref howLong))
        {
            bool showIconAgain = true;

            if (m_Train.GetFirstPowerUsageCount() == 0)
            {
                showIconAgain = false;
                m_HideTrainPowerupIconFromNowOn = true;
            }
            
            m_InTrainPowerup = true;
            StartCoroutine(HideThenShowTrainPowerUpIcon(howLong, showIconAgain));
        }
    }

    bool inHideThenShowTrainPowerUpIcon = false;
    IEnumerator HideThenShowTrainPowerUpIcon(float howLong, bool showIconAgain)
    {
        inHideThenShowTrainPowerUpIcon = true;
        
        m_TrainPowerUpIcon.ShowMe(false);
        
        // With a zero duration, the icon comes back and the in-progress flags clear at once.
        if (howLong > 0)
        {
            yield return new WaitForSeconds(howLong);
        }
            
        if (showIconAgain)
        {
            m_TrainPowerUpIcon.ShowMe(true);
        }

        inHideThenShowTrainPowerUpIcon = false;
        m_InTrainPowerup = false;
    }

    public void ConnectIsolatedTrackPieces()
    {
        m_Track.ConnectIsolatedTrackPieces();
    }

    public void RemoveConnectedTrackPiece(TrackPiece tp)
    {
        m_Track.RemoveConnectedTrackPiece(tp);
    }

    public void PauseTrain(bool b)
    {
        if (m_Train)
        {
            m_Train.Pause(b);
        }
    }

    /// <summary>
    /// The first gameplay-placed piece the train reaches enables rewinding.
    /// </summary>
    public void HasReachedTrackPiece(TrackPiece tp)
    {
        if (tp.IsGamePlayPlacedTrack())
        {
            haveReachedEndOfPrecreatedTrack = true;
        }
    }

    bool haveReachedEndOfPrecreatedTrack = false;
    bool reshowRewindIcon = true;

    /// <summary>
    /// Targets the piece just before the last rewindable one. It rewinds only once the train has
    /// reached player-built track and that index is not ahead of the train; a last valid index of 8
    /// gives 7, allowed with the train at index 7 or beyond. Otherwise it finishes at once and
    /// returns false.
    /// </summary>
    bool RewindTrain()
    {
        bool bTRUE = true;
        int valid = m_Track.GetLastValidTrackIndexForRewind();
        
        int valid2 = valid - 1;
        // Whether the target piece was player-placed decides if the next show request passes
        // ShowRewindIcon.
        reshowRewindIcon = m_Track.GetPiece(valid2).IsGamePlayPlacedTrack() == bTRUE;

        // only rewind once the end of the precreated track has been reached
        // and the next spot the rewind will see is not ahead of the train
        bool execute = haveReachedEndOfPrecreatedTrack && 
            valid2 <= m_Train.PathFollower.m_CurrentPathListIndex;

        if (execute)
        {
            ShowRewindIcon(false);
            m_Train.Rewind();
            m_Track.SetStopOnCurrentPathListIndexWhileRewind(valid2);
        }
        else
        {   
            // keep the last track
            FinishRewind();
            return false;
        }

        return true;
    }

    public void BoostWorkerTeam(float a_SpeedMultiplier, float a_BuildForceMultiplier)
    {
        m_WorkerTeam.BoostWorkerCrew(a_SpeedMultiplier, a_BuildForceMultiplier);
    }

    /// <summary>
    /// Only the first bridge that actually switches is asked to scramble the secondary previews.
    /// </summary>
    public void SwapAllSwitchableBridges()
    {        
        SwitchableBridgeTrack[] bridgeComponents = m_Level.gameObject.GetComponentsInChildren<SwitchableBridgeTrack>();

        bool scrambleSecondaryPreviews = true;
        foreach(SwitchableBridgeTrack bridgeComponent in bridgeComponents)
        {
            bool swithced = bridgeComponent.Switch(this, scrambleSecondaryPreviews);
            if(swithced && scrambleSecondaryPreviews)
            {
                scrambleSecondaryPreviews = false;
            }
        }
    }

    /// <summary>
    /// Same rule as the bridges: only the first switcher that actually switches scrambles the
    /// secondary previews.
    /// </summary>
    public void SwapAllSwitchableRotTracks()
    {        
        TrackSwitcher[] rotSwitcherComponents = m_Level.gameObject.GetComponentsInChildren<TrackSwitcher>();

        bool scrambleSecondaryPreviews = true;
        foreach(TrackSwitcher rotSwitcherComponent in rotSwitcherComponents)
        {
            bool swithced = rotSwitcherComponent.Switch(this, scrambleSecondaryPreviews);
            if(swithced && scrambleSecondaryPreviews)
            {
                scrambleSecondaryPreviews = false;
            }
        }
    }

    public void ReassignWorkersToEndOfTrackWhenBuildDone()
    {
        m_WorkerTeam.ReassignWorkersToEndOfTrackWhenBuildDone();
    }

    public void AskWorkersToGoAtTheEndOfTheTrack()
    {
        m_WorkerTeam.AskWorkersToGoAtTheEndOfTheTrack();
    }

    public void MultiplyPassengerCollidersBy(float s)
    {
        foreach(Passenger p in m_PassengerArray)
        {
            p.MultiplyCollidersBy(s);
        }
    }

    bool m_HaveWeHiddenRewindIcon = false;
    /// <summary>
    /// Ends a rewind with the train paused and input and icons restored. Once the flag is true it
    /// keeps the rewind icon hidden until Rewind resets it.
    /// </summary>
    public void FinishRewind()
    {
        PauseTrain(true);
        
        // if track has been rewind == false => end of rewind (not enough resource)
        // => then don't show the rewind icon for the remaining track, player has to move forward
        // and free up some tiles.

        m_HaveWeHiddenRewindIcon |= m_Track.Rewind();

        IgnoreInput(false);
        m_InputLogic.AllowUpdate();

        ShowAddExtraWorkerIcon(true);
        ShowTrainPowerUpIcon(true);

        if (!m_HaveWeHiddenRewindIcon)
        {
            ShowRewindIcon(true);
        }

		RemoveEndOfTrackIfNeeded();
    }

    /// <summary>
    /// The flag is reset after the rewind starts. With the train at path index 2 or less it is set,
    /// so the next FinishRewind keeps the rewind icon hidden.
    /// </summary>
    public void Rewind()
    {
        if (!RewindTrain())
        {
            PauseTrain(true);
        }
        else
        {
            m_InputLogic.StopUpdate();
        }

        m_HaveWeHiddenRewindIcon = false;
		if(m_Train.PathFollower.m_CurrentPathListIndex<=2)
		{
			m_HaveWeHiddenRewindIcon = true;
		}
    }

    /// <summary>
    /// Armed when a proposed rewind is committed, and consumed when that piece finishes building.
    /// </summary>
    bool m_SpawnEndOfTrackGameOverPrefab = false;
    GameObject m_EndOfTrackPrefabInstance = null;

    /// <summary>
    /// Returns at once when there is no advanced tutorial list, which also skips the end-of-track
    /// prefab. The prefab appears when the last built piece is the one just finished, and the
    /// workers walk to its marker.
    /// </summary>
    public void HaveJustFinishedBuildingTrack(TrackPiece tp)
    {
        if (m_AdvancedTutorialList == null)
        {
            return;
        }

        if (m_SpawnEndOfTrackGameOverPrefab 
            && (m_Track.GetLastTrackWeHaveBuilt() == tp))
        {
            m_SpawnEndOfTrackGameOverPrefab = false;

            Transform endOfTrainXfo = m_Track.GetLastTrackWeHaveBuiltEndOfTrackTransform();
            m_EndOfTrackPrefabInstance = Instantiate(m_GlobalSettingsPrefab.GetEndOfTrackPrefab(currCD), endOfTrainXfo.position, endOfTrainXfo.rotation) as GameObject;

            EndOfTrackPrefab eotPrefab = m_EndOfTrackPrefabInstance.GetComponent<EndOfTrackPrefab>();

            m_WorkerTeam.MoveToTransform(eotPrefab.m_MoveWorkerToTransform);
        }

        int idx = 0;
        foreach (var at in m_AdvancedTutorialList)
        {
            if (at.m_Tutorial == null)
            {
                Debug.LogError("GameLogic: Advanced tutorial error => Found a null tutorial ! Please fix me !!");
                continue;
            }

            if ((tp.GetParentTerrainPiece() == at.m_TerrainPiece)
                && (currentTutorial == null))
            {
                m_AdvancedTutorialList.RemoveAt(idx); // this way, we will only see this tuto once
             
                m_Tutorial = at.m_Tutorial;

                ggGameObject.SetActiveRecursivelyOK(m_Tutorial.gameObject, true);
                m_Tutorial.SetGameLogic(this);

                ShowTutorial(m_Tutorial, true);
                
                ShowIcons(false);

                if (m_hackHackNeverHidePauseIconWhenTutoIsUp)
                {
                    ShowPauseIcon(true);
                }
                
                if (m_Tutorial.m_ForceShowTrainPowerUpIcon)
                {
                    ForceShowTrainPowerUpIcon(true);
                }

                return;
            }

            idx++;
        }

        // No tutorial matched, so the icons come back.
        ShowIcons(true);
    }

    private void ShowStartOfGameUIOnShowTutoOKTouched(int idx, GameObject go)
    {
        // before showing the start of game UI, we need to remove the current tuto
        // else it will look strange
        JustHideCurrentTutorialOnShowTutoOKTouched(idx, go);
        ShowStartOfGameUI();
    }

    public void JustHideCurrentTutorialOnShowTutoOKTouched(int idx, GameObject go)
    {
        if (currentTutorial)
        {
            ShowTutorial(currentTutorial, false);
        }
    }

    public void ShowTutorial(Tutorial tut, bool b)
    {
        ShowTutorial(tut, b, JustHideCurrentTutorialOnShowTutoOKTouched);
    }

    float showTutorialTime;
    /// <summary>
    /// For tutorials with no required OK button, the first new touch after the cooldown acts as
    /// pressing OK and unregisters this handler.
    /// </summary>
    void ProcessTouch(int id, TouchPhase phase)
    {
        if (id == 0 && phase == TouchPhase.Began)
        {
            if (Time.time >= showTutorialTime + m_GlobalSettingsPrefab.m_OnTouchDisableTutorialCoolDown)
            {
                ggTouchManager.RemoveProcessTouchDelegate( ProcessTouch );

                m_GameUI.m_TutoOKDelegate.m_OnTouchedGUIDelegate.Invoke(0, null);
            }
        }
    }

    Tutorial currentTutorial = null;
    Tutorial prevCurrentTutorial = null;

    private void JustInCaseRemovePrevCurrentTutorial()
    {
        if ((prevCurrentTutorial != null) && (prevCurrentTutorial.gameObject != null))
        {
            prevCurrentTutorial.HideFinish();
            prevCurrentTutorial = null;
        }
    }

    /// <summary>
    /// Showing registers tap-to-dismiss when no OK button is needed, stops input, ignores app
    /// pauses and pauses the train, and during a power-up the whole game. Hiding reverses these and
    /// shows the rewind icon again. The hidden tutorial gets HideFinish on the next call.
    /// </summary>
    public void ShowTutorial(Tutorial tut, bool b, GUIDelegate.OnTouchedGUIDelegate dlg)
    {
        JustInCaseRemovePrevCurrentTutorial();

        if (b)
        {
            if (!tut.m_RequireOKButtonToBeTouched)
            {
                ggTouchManager.AddProcessTouchDelegate(ProcessTouch);
                showTutorialTime = Time.time;
            }

            currentTutorial = tut;
            tut.Show(this);
            
            m_InputLogic.StopUpdate();

            m_IgnoreApplicationPause = true;

            if (m_InTrainPowerup)
            {
                Pause();
            }
        }
        else
        {
            prevCurrentTutorial = currentTutorial;
            currentTutorial = null;
            tut.Hide();
            m_InputLogic.AllowUpdate();

            m_IgnoreApplicationPause = false;
            
            ShowRewindIcon(true);      

            if (m_InTrainPowerup)
            {
                Unpause();
            }
        }

        PauseTrain(b);

        if (!tut.m_SilentMode)
        {
            ShowTutoOK(b);
            SetupTutoOKDelegate(dlg);
        }

        // No-OK tutorials hide the button again right after the delegate is set; ProcessTouch
        // invokes that delegate instead.
        if (b && !tut.m_RequireOKButtonToBeTouched)
        {
            ShowTutoOK(false);
        }
    }

    public void SetupTutoOKDelegate(GUIDelegate.OnTouchedGUIDelegate dlg)
    {
        m_GameUI.m_TutoOKDelegate.m_OnTouchedGUIDelegate = dlg;
    }

    public void ShowIcons(bool b)
    {
        ShowIcons(b, false);
    }

    public void ShowIcons(bool b, bool ignoreRewindIcon)
    {
        ShowPauseIcon(b);

        if (!ignoreRewindIcon)
        {
            ShowRewindIcon(b);
        }

        ShowTrainPowerUpIcon(b);
    }

    /// <summary>
    /// Third ending, going through the same one-time Cleanup.
    /// </summary>
    public void ShowEndOfGameFoundSecretLevelUI(string a_SecretLevelName)
    {
        if (!m_InGame)
        {
            return;
        }

        Cleanup();

        m_EndOfGameUI.SetState(this, EndOfGameUI.State.FoundSecretLevel, m_PassengerCount, m_SrcPassengerList, m_TutorialMode, a_SecretLevelName);
    }

    bool m_IgnoreApplicationPause = false;

    /// <summary>
    /// Going to background opens the pause popup, unless the game is already paused or app pauses
    /// are being ignored, as during tutorials, the start screen or after an ending.
    /// </summary>
    void OnApplicationPause(bool b)
    {
        if (m_Paused)
        {
            return;
        }

        if (m_IgnoreApplicationPause)
        {
            return;
        }

        if (b && m_PauseIcon)
        {
            m_PauseIcon.ShowPausePopup();
            m_PauseIcon.ShowSelf(false);
            Pause();
        }
    }

    IEnumerator StartMusicCo(float wait)
    {
        yield return new WaitForSeconds(wait);

        StartMusic();
    }

    /// <summary>
    /// Plays one random track without looping and schedules the next random track 3 seconds after
    /// it ends. The coroutine is started by name so that StopMusic can stop it by name.
    /// </summary>
    public void StartMusic()
    {
        AudioSource a = GetComponent<AudioSource>();

        a.volume = ggAudioManager.Instance.GetVolume(ggAudioManager.eAudioType.Music);

        a.clip = m_GlobalSettingsPrefab.GetRandomMusic();
        a.loop = false;
        
        StartCoroutine("StartMusicCo", 3 + a.clip.length);

        a.Play();
    }

    public void StopMusic()
    {
        AudioSource a = GetComponent<AudioSource>();
        
        a.Stop();

        StopCoroutine("StartMusicCo");
    }

    public void ResetGameUITuto()
    {
        ShowTutoOK(false);
        m_GameUI.m_TutoOKDelegate.m_OnTouchedGUIDelegate = null;
    }

    public void ShowTutoOK(bool b)
    {
        m_GameUI.ShowTutoOK(b);
    }

    public void PulsateTutoOK(bool b)
    {
        m_GameUI.PulsateTutoOK(b);
    }

    public int SpawnLoadingPopup()
    {
        return m_GameUI.SpawnLoadingPopup();
    }

    /// <summary>
    /// Clearing the reference makes ShowAddExtraWorkerIcon and IgnoreGamePlayIconsForOneFrame skip
    /// the icon.
    /// </summary>
    public void DisableAddExtraWorkerIcon()
    {
        m_AddExtraWorkerIcon = null;
    }

    /// <summary>
    /// Pauses play and reopens a start UI limited to the worker choice. Auto pause stays off until
    /// CancelAddWorker re-enables it.
    /// </summary>
    public void RequestExtraWorker()
    {
        ShowIconsAndUIs(false);

        PauseTrain(true);
        
        if (m_Train)
        {
            m_Train.PlaySound(false);
        }
        
        m_InputLogic.StopUpdate();

        // init the UI that will grab input
        m_StartOfGameUI = m_GameUI.InstantiateStartOfGameUI();
        m_StartOfGameUI.SpecialIngameCaseShowWorkerChoiceOnly();
        m_StartOfGameUI.DisplayGUI = true;

        DisableAutoPause();
    }

    public void CancelAddWorker(bool unpauseTrain)
    {
        ShowIconsAndUIs(true);
        ShowIcons(true);
        // The add-worker icon returns two frames later.
        StartCoroutine(ShowAddExtraWorkerIconCo(true));

        if (unpauseTrain)
        {
            PauseTrain(false);
        }
        
        if (m_Train)
        {
            m_Train.PlaySound(true);
        }

        m_InputLogic.AllowUpdate();

        ReenableAutoPause();
    }

    IEnumerator ShowAddExtraWorkerIconCo(bool b)
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        ShowAddExtraWorkerIcon(b);
    }

    public void DecrAddExtraWorkerIconCount()
    {
        m_AddExtraWorkerIcon.DecreaseCountUse();
    }

    public GameObject GetCoinCollectPartEffectPrefab()
    {
        return m_Train.GetCoinCollectPartEffectPrefab();
    }

    public void AllowInputLogicUpdate()
    {
        m_InputLogic.AllowUpdate();
    }

    public void StopInputLogicUpdate()
    {
        m_InputLogic.StopUpdate();
    }

    public void MoveCollectedLettersTo(Transform newParentXfo, Vector2 a_PuzzleLettersPosition, float a_PuzzleLettersSpaceBetweenEachLetter)
    {
        m_LetterCollectedInGameUI.MoveLettersTo(newParentXfo, a_PuzzleLettersPosition, a_PuzzleLettersSpaceBetweenEachLetter);
    }

    public bool m_hackHackSkipShowRewindIconAtStartup = false;
    public bool m_hackHackNeverHidePauseIconWhenTutoIsUp = false;
    public bool m_hackHackAllowRewindTutorial = false;

    /// <summary>
    /// Escape toggles the pause popup, but only during play, outside demo mode, with no start UI
    /// open and auto pause allowed.
    /// </summary>
    void Update()
    {
        // bypass the hidden pause button
        if (Input.GetKeyDown(KeyCode.Escape)
            && !m_DemoMode
            && (m_StartOfGameUI == null)
            && m_AutoPauseAllowed
            && m_InGame
            && m_PauseIcon)
        {
            if (!m_Paused)
            {
                m_PauseIcon.ShowPausePopup();
                m_PauseIcon.ShowSelf(false);
                Pause();
            }
            else
            {
                m_PauseIcon.RemovePausePopup();
                m_PauseIcon.ShowSelf(true);
                Unpause();
            }
        }
    }

    // AUTO PAUSE
    bool m_AutoPauseAllowed = true;

    public void DisableAutoPause()
    {
        m_AutoPauseAllowed = false;
    }

    public void ReenableAutoPause()
    {
        StartCoroutine(ReenableAutoPauseCo());
    }

    /// <summary>
    /// Auto pause comes back 0.125 seconds after re-enabling is requested.
    /// </summary>
    IEnumerator ReenableAutoPauseCo()
    {
        yield return new WaitForSeconds(0.125f);
        m_AutoPauseAllowed = true;
    }
    
    /// <summary>
    /// Removing the prefab also sends the workers back toward the end of the track.
    /// </summary>
    public void RemoveEndOfTrackIfNeeded()
    {
        if (m_EndOfTrackPrefabInstance != null)
        {
            Destroy(m_EndOfTrackPrefabInstance);
            m_EndOfTrackPrefabInstance = null;

            m_WorkerTeam.SetWorkersState(Worker.State.GoToEndOfTrack);
        }
    }
}
