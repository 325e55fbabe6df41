/*
 * Shows a pause button as a GUITexture. Touching it spawns a pause popup, hides the button and
 * pauses GameLogic. Each popup button removes the popup, shows the button again and unpauses;
 * restart then reloads the level, and stop loads the world map after a delay based on the loading
 * tip length.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PauseIcon : MonoBehaviour 
{
	#region MEMBERS
	public PopupPause	m_PopupPausePrefab = null;
	private GameLogic m_GameLogic = null;
	private PopupPause m_PopupPauseComponent = null;
	/// <summary>
	/// Starts true, so touches are ignored until another script clears it.
	/// </summary>
	private bool 		m_SkipUpdate = true;
	#endregion
	#region METHODS
	public bool	SkipUpdate
	{
		get{return m_SkipUpdate;}
		set{m_SkipUpdate = value;}
	}
	
	void Start () 
	{
		// GameLogic is looked up once; the later calls expect it to exist in the scene.
		m_GameLogic = (GameLogic)FindObjectOfType(typeof(GameLogic));
	}
	
	public void RemovePausePopup()
	{
		// Only valid after ShowPausePopup has created the popup.
		Destroy(m_PopupPauseComponent.gameObject);
		ShowSelf(true);
		m_GameLogic.Unpause();
	}
	
	private void PausePopupTouchedContinue(int idx, GameObject go)
	{
		RemovePausePopup();
	}
	
	private void PausePopupTouchedRestart(int idx, GameObject go)
	{
		RemovePausePopup();
		m_GameLogic.SpawnLoadingPopup();
		GameApplication.SetGameStateOnCurrentLevel(GameApplication.GameState.Restarted, "Restarted", 0);
		GameApplication.LoadCurrentLevel(false);
	}
	
	private void PausePopupTouchedStop(int idx, GameObject go)
	{
		RemovePausePopup();
		
		int loadingTipLength = m_GameLogic.SpawnLoadingPopup();
		GameApplication.SetGameStateOnCurrentLevel(GameApplication.GameState.Cancelled, "Cancelled", 0);
		// The load waits in a coroutine so the loading tip can stay on screen for a time based on
		// its length.
		StartCoroutine(LoadCurrentWorldMapCo(loadingTipLength));
	}
	
	private IEnumerator LoadCurrentWorldMapCo(int loadingTipLength)
	{
		yield return new WaitForSeconds(GameApplication.GetTimeWasterOnLoadingScreen(loadingTipLength));
		GameApplication.LoadCurrentWorldMap();
	}
	
	public void ShowPausePopup()
	{
		m_PopupPauseComponent = (PopupPause)Instantiate(m_PopupPausePrefab);
		m_PopupPauseComponent.m_ContinueDelegate.m_OnTouchedGUIDelegate = PausePopupTouchedContinue;
		m_PopupPauseComponent.m_RestartDelegate.m_OnTouchedGUIDelegate = PausePopupTouchedRestart;
		m_PopupPauseComponent.m_StopDelegate.m_OnTouchedGUIDelegate = PausePopupTouchedStop;
	}
	
	void Update () 
	{
		if(SkipUpdate)
			return;
		
		if(!guiTexture.enabled)
			return;
		
		if(ggTouchManager.TouchedGUITexture(0, TouchPhase.Ended, guiTexture))
		{
			ShowPausePopup();
			ShowSelf(false);
			m_GameLogic.Pause();
		}
	}
	
	public void ShowSelf(bool b)
	{
		guiTexture.enabled = b;
	}
	#endregion
}
