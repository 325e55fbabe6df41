/*
 * Implements the in-game rewind button, which mirrors GameApplication.RewindCount locally. A new
 * touch while time runs pauses the game, hides other icons and opens a PopupRewindQuestion with
 * the current count. Yes closes the popup, reloads the count (which purchases in the popup may
 * have raised) and rewinds, decrementing the stored count. No closes the popup and ignores touches
 * for half a second. With no rewinds left, a one-time purchase tutorial covers the popup and keeps
 * it locked until its OK is touched.
 */
using UnityEngine;
using System.Collections;

public class RewindIcon : MonoBehaviour
{
	public GUITexture			m_Icon;
	public PopupRewindQuestion 	m_RewindPopupPrefab;

	/// <summary>
	/// Starts true, so touches are ignored until a caller sets SkipUpdate to false.
	/// </summary>
	private bool 				m_SkipUpdate = true;

    public bool SkipUpdate
    {
        get { return m_SkipUpdate; }    
        set { m_SkipUpdate = value; }
    }

	private GameLogic			m_GameLogic;
    private int 				m_RewindCount;
	
	/// <summary>
	/// The setter writes through to GameApplication, so both counts stay equal.
	/// </summary>
	public int					RewindCount 
	{ 
		get  { return m_RewindCount; } 
		set
		{
			m_RewindCount = value;
			GameApplication.RewindCount = m_RewindCount;
		}
	}
	
	void InitRewindCount()
	{
	   // Reads the global count without writing it back.
	   m_RewindCount = GameApplication.RewindCount;
	}
	
	void Awake()
	{
		InitRewindCount();
	}
	
	public IconPulsator 			m_IconPulsator;
	public GameObject				m_RewindIntroTutorialPrefab;
	public GameObject				m_RewindPurchaseTutorialPrefab;

	private GameObject				m_RewindIntroTutorialGameObject;
	private GameObject 				m_RewindPurchaseTutorialGameObject;
	private bool					lastTouched;
	void Start()
	{		
		m_GameLogic = (GameLogic)FindObjectOfType(typeof(GameLogic));
		UpdateGui();
		// The icon always starts hidden; callers show it with ShowMe(true).
		ShowMe(false);
	}
		
	public void PulseIcon()
	{
		m_IconPulsator.PulseIcon();
	}

	void UpdateGui()
	{
	    if (m_RewindCount == 0)
        {
            m_Icon.enabled = false;		
        }
        else
        {
        }
	}

	void FixedUpdate()
	{
		if ( m_SkipUpdate )
			return;

		bool touched = m_Icon.enabled && ggTouchManager.TouchedGUITexture(0, TouchPhase.Ended, m_Icon);
		// Edge detection, as in PowerUpIcon, so one touch opens one popup.
		if ( Time.timeScale > 0.0f && touched && lastTouched == false )
			ShowRewindPopup();
		lastTouched = touched;
	}

	public void ShowRewindIntroTutorial()
	{
		m_RewindIntroTutorialGameObject = (GameObject)Instantiate(m_RewindIntroTutorialPrefab);
		Tutorial tut = m_RewindIntroTutorialGameObject.GetComponent<Tutorial>();
		m_GameLogic.ShowTutorial(tut, true);
	}

	public void ShowRewindPurchaseTutorial()
	{
		m_RewindPurchaseTutorialGameObject = (GameObject)Instantiate(m_RewindPurchaseTutorialPrefab);
		Tutorial tut = m_RewindPurchaseTutorialGameObject.GetComponent<Tutorial>();
		// Passes its own OK handler so the popup can be unlocked when the tutorial closes.
		m_GameLogic.ShowTutorial(tut, true, GameUIOnShowTutoOKTouched);
	}

	/// <summary>
	/// Set in ShowRewindPopup and cleared in DestroyPopupYesOrNoComponent; the tutorial OK handler
	/// expects it to still be set.
	/// </summary>
	PopupRewindQuestion m_PopupRewindQuestionComponent;
	private void GameUIOnShowTutoOKTouched(int idx, GameObject go)
	{
		m_GameLogic.JustHideCurrentTutorialOnShowTutoOKTouched(idx, go);
		// Besides hiding the tutorial, stops the game's input logic update and unlocks the popup's
		// buttons.
		m_GameLogic.StopInputLogicUpdate();
		m_PopupRewindQuestionComponent.UnSetSelfDisabledWhileTutorialIsUp();
	}
	
	public void ShowMe(bool b)
	{
		m_Icon.enabled = b;
		
		if (!b)
		{
			m_IconPulsator.ResetDefaultLocalScale();
			m_IconPulsator.Stop();
		}
	}

	void ShowRewindPopup()
	{
		m_GameLogic.Pause();
		m_GameLogic.ShowIcons(false);
		m_GameLogic.ShowAddExtraWorkerIcon(false);
		m_GameLogic.DisableAutoPause();		
		m_PopupRewindQuestionComponent = (PopupRewindQuestion)Instantiate(m_RewindPopupPrefab);
		m_PopupRewindQuestionComponent.Init(RewindPopupTouchedYesIcon, RewindPopupTouchedNoIcon, m_RewindCount);

		// The pref is cleared before the check, so the purchase tutorial appears at most once, and
		// only when no rewinds are left.
		if (m_RewindCount == 0)
		{
			bool displayTutorial = 1 == PlayerPrefs.GetInt("ShowRewindPurchaseTutorial", 1);
			PlayerPrefs.SetInt("ShowRewindPurchaseTutorial", 0);
			if (displayTutorial == true)
			{
				ShowRewindPurchaseTutorial();
				// The popup keeps the overlay so it can destroy it when it hides itself to open
				// the buy popup.
				m_PopupRewindQuestionComponent.SetRewindPurchaseTutorialGameObject(m_RewindPurchaseTutorialGameObject);
			}
		}
	}
	
	private void RemoveRewindPopup()
	{
		m_GameLogic.ShowIcons(true, true);
        m_GameLogic.ShowTrainPowerUpIcon(false);
		m_GameLogic.ShowAddExtraWorkerIcon(true);
		m_GameLogic.Unpause();
		// Re-enables auto-pause only if a popup was actually open.
		DestroyPopupYesOrNoComponent();
		// Also destroys the tutorial overlay if the popup did not already do so.
		if (m_RewindPurchaseTutorialGameObject != null)
		{
			Destroy(m_RewindPurchaseTutorialGameObject);
			m_RewindPurchaseTutorialGameObject = null;
		}
	}
	
	private void DestroyPopupYesOrNoComponent()
	{
		if (m_PopupRewindQuestionComponent != null)
		{
			Destroy(m_PopupRewindQuestionComponent.gameObject);
			m_PopupRewindQuestionComponent = null;
			m_GameLogic.ReenableAutoPause();
		}
	}

	void RewindPopupTouchedYesIcon(int idx, GameObject go)
	{
		RemoveRewindPopup();
		// Reloads before Rewind decrements: a local 0 with 5 bought in the popup becomes 5, and
		// the rewind leaves 4 stored.
		InitRewindCount();
		Rewind();
	}

	void RewindPopupTouchedNoIcon(int idx, GameObject go)
	{	
		RemoveRewindPopup();
		InitRewindCount();	
		// Ignores icon touches for 0.5 s after the popup closes.
		StartCoroutine( DisableSelfForABit(0.5f) );
	}
	
	IEnumerator DisableSelfForABit(float f)
	{
		// Updates resume when the wait ends, whatever SkipUpdate was before.
		SkipUpdate = true;
		yield return new WaitForSeconds(f);
		SkipUpdate = false;
	}

    void Rewind()
    {
        m_GameLogic.Rewind();
        // Goes through the property, so the decrement is also written to GameApplication.
        RewindCount--;
		GameApplication.HaveJustUsedOneRewind();
    }
}
