/*
 * Builds and owns the game's UI layers: the in-game UI at Awake, the start and end screens on
 * request, loading popups and the tutorial OK button. It looks up GameLogic in Awake, and
 * ShowTutoOK and OnTutorialPagesDone depend on that lookup.
 */
using UnityEngine;

public class GameUI : MonoBehaviour
{
	public Popup m_LoadingPopupPrefab;

	public GUITexture m_TutoOK;
	public GUIDelegate m_TutoOKDelegate;

	public GameObject m_StartGameUIPrefab;
	public GameObject m_InGameplayUIPrefab;
	public GameObject m_EndGameUIPrefab;

	private GameObject m_StartGameUIInstance;
	private GameObject m_InGameplayUIInstance;
	private GameObject m_EndGameUIInstance;
	
	public TutorialPages m_PuzzleLevelTutorialPages;
	
	public GameLogicGlobalSettings m_GameLogicGlobalSettings;

	public Camera m_MasterCam;
	private GameLogic m_GameLogic;
	private GameObject m_InstancedTutoPagesGO;
	
	void Awake() {
		
		m_InGameplayUIInstance = (GameObject)GameObject.Instantiate(m_InGameplayUIPrefab);
		m_InGameplayUIInstance.transform.parent = this.transform;
		
		// Must come before ShowTutoOK below, which asks GameLogic whether a puzzle level is
		// playing.
		m_GameLogic = (GameLogic)GameObject.FindObjectOfType(typeof(GameLogic));
		ShowTutoOK(false);
	}
	
	/// <summary>
	/// Returns the length of the spawned tip's text. It prefers the tip fixed on GameLogic and
	/// otherwise asks the global settings for a random one.
	/// </summary>
	public int SpawnLoadingPopup()
	{
		if(m_GameLogic.m_LoadingTipToUse != null) {
			return SpawnLoadingPopup(m_LoadingPopupPrefab, m_GameLogic.m_LoadingTipToUse);
		}
		return SpawnLoadingPopup(m_LoadingPopupPrefab, m_GameLogicGlobalSettings);
	}

	public static int SpawnLoadingPopup(Popup a_LoadingPopupPrefab, LoadingTip loadingTip)
	{
		GameObject.Instantiate(a_LoadingPopupPrefab);
		// then a tip
		GameObject.Instantiate(loadingTip);
		return loadingTip.getTextLength();
	}

	public static int SpawnLoadingPopup(Popup a_LoadingPopupPrefab, GameLogicGlobalSettings GLLS)
	{
		GameObject.Instantiate(a_LoadingPopupPrefab);
		int loadingTipLength = 0;
		GameObject.Instantiate(GLLS.GetRandomLoadingTipPrefab(ref loadingTipLength));
		return loadingTipLength;
	}
	
	public void ShowTutoOK(bool b) 
	{
		m_TutoOKDelegate.m_CanUpdate = b;
		m_TutoOK.enabled = b;
		
		// Hiding the OK button in a puzzle level shows the puzzle tutorial pages. The PlayerPrefs
		// flag defaults to YES and is set to NO right away, so the pages appear only once per
		// install.
		if(!b && m_GameLogic.AreWePlayingAPuzzleLevel()) {
			
			bool show = PlayerPrefs.GetInt("ShowPuzzleLevelTutorialPages", (int)YesNo.YES) == (int)YesNo.YES;
			if(show) {
			
				TutorialPages tp = (TutorialPages)GameObject.Instantiate(this.m_PuzzleLevelTutorialPages);
				tp.m_OnLastPageDelegate = new TutorialPages.OnLastPage(this.OnTutorialPagesDone);
				
				m_InstancedTutoPagesGO = tp.gameObject;
				
				PlayerPrefs.SetInt("ShowPuzzleLevelTutorialPages", (int)YesNo.NO);
			}
		}
	}

	public void PulsateTutoOK(bool b)
	{
		IconPulsator pulsator = m_TutoOK.gameObject.GetComponent<IconPulsator>();
		pulsator.PulseIcon(b);
	}
	
	/// <summary>
	/// Called by the tutorial pages after the last page. It removes them, clears the OK button's
	/// touch handler and hands input back to GameLogic.
	/// </summary>
	private void OnTutorialPagesDone() {
		GameObject.Destroy(m_InstancedTutoPagesGO);
		m_InstancedTutoPagesGO = null;
		
		this.m_TutoOK.enabled = false;
		this.m_TutoOKDelegate.m_OnTouchedGUIDelegate = null;
		
		m_GameLogic.AllowInputLogicUpdate();
	}
	
	public StartOfGameUI InstantiateStartOfGameUI()
	{
		m_StartGameUIInstance = (GameObject)GameObject.Instantiate(m_StartGameUIPrefab);
		m_StartGameUIInstance.transform.parent = this.transform;
		return m_StartGameUIInstance.GetComponent<StartOfGameUI>();
	}
	
	public EndOfGameUI InstantiateEndOfGameUI()
	{
		m_EndGameUIInstance= (GameObject)GameObject.Instantiate(m_EndGameUIPrefab);
		m_EndGameUIInstance.transform.parent = this.transform;
		return m_EndGameUIInstance.GetComponent<EndOfGameUI>();
	}
}
