/*
 * Shows a coin-pack purchase popup whose confirm button stays greyed and disabled until the player
 * picks one of the pack options. Start binds each option to the matching entry of the global coins
 * list and routes option touches to GenPackIconTouched. That handler highlights only the touched
 * option, stores it and re-enables confirm. The getters then read the stored option, so they are
 * meant to be called after a selection. On first display, a one-off explanation overlay blocks
 * pack selection until the next touch.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupPurchaseCoins : PopupYesOrNo
{		   	
	/// <summary>
	/// Normal confirm texture, captured in Start so ValidSelf can put it back after the greyed
	/// texture has replaced it.
	/// </summary>
	private Texture					m_YesTexture;
	public Texture2D				m_GreyedOutYesTexture;

    public List<PopupPurchaseCoinsOption> m_PurchaseOptions;
	private PopupPurchaseCoinsOption	m_CurrentlySelectedOption;
	
	public GameLogicGlobalSettings m_GameLogicGlobalSettings;
	public GameObject m_PurchaseCoinsExplanationPrefab;
	private GameObject m_PurchaseCoinsExplanationGO;

	void Start()
	{
		FixLayer();
		
		// Confirm stays disabled until an option is chosen; ValidSelf turns it back on.
		m_YesDelegate.m_CanUpdate = false;
		
		// Must run before the next line, otherwise the original texture would be overwritten by
		// the greyed one and lost.
		m_YesTexture = m_YesIcon.texture;
		
		m_YesIcon.texture = m_GreyedOutYesTexture;

	    int i = 0;
	    foreach (var po in m_PurchaseOptions)
		{
			// Option i pairs with entry i of m_CoinsGCList, so the settings list needs at least as
			// many entries as there are options.
			m_PurchaseOptions[i].Init( m_GameLogicGlobalSettings.m_CoinsGCList[i], GenPackIconTouched );
			i++;
		}

	    // The pref defaults to 1, so the explanation shows on first run; it is set to 0 right away
	    // below, so it appears only once.
	    bool bNeedToShowTutorial = PlayerPrefs.GetInt("DisplayPurchaseCoinsExplanation", 1) == 1;
        if ( bNeedToShowTutorial )
	    {
	        m_PurchaseCoinsExplanationGO = (GameObject)Instantiate(m_PurchaseCoinsExplanationPrefab);
            ggTouchManager.AddProcessTouchDelegate( ProcessTouch );
	        // While set, GenPackIconTouched ignores pack touches, so the overlay must be dismissed
	        // first.
	        noTouch = true;
            PlayerPrefs.SetInt("DisplayPurchaseCoinsExplanation", 0);
	    }
	}

    private void ProcessTouch(int id, TouchPhase phase)
	{
		// Only the Began phase of touch 0 dismisses the overlay; removing the delegate makes this
		// run once.
		if ( id == 0 && phase == TouchPhase.Began )
		{
			noTouch = false;
            ggTouchManager.RemoveProcessTouchDelegate(ProcessTouch);
            Destroy(m_PurchaseCoinsExplanationGO);			
		}
	}

	private PopupPurchaseCoinsOption FindPurchaseOption(GameObject go)
	{
        foreach ( PopupPurchaseCoinsOption pc in m_PurchaseOptions )
		{
            if (pc.gameObject == go)
				return pc;
		}
		return null;
	}

	void GreyedOutAllOptions()
	{
        foreach ( PopupPurchaseCoinsOption pc in m_PurchaseOptions )
		{
	        pc.GreyMeOut( true );
		}
	}
	
	/// <summary>
	/// Set in Start while the explanation overlay is up and cleared by ProcessTouch.
	/// </summary>
	bool noTouch;
	
	void GenPackIconTouched(int idx, GameObject go)
	{
		if ( noTouch )
			return;
		
	    // The touched object is a child of the option, so its parent is what FindPurchaseOption
	    // matches.
	    PopupPurchaseCoinsOption pc = FindPurchaseOption( ggUtils.GetParent( go) );
		
		// Greys every option and then un-greys the touched one, so only the current choice shows
		// the selected background.
		GreyedOutAllOptions();
		
		pc.GreyMeOut(false);
        m_CurrentlySelectedOption = pc;
		
		ValidSelf();
	}

	void ValidSelf()
	{
		m_YesIcon.texture = m_YesTexture;
		m_YesDelegate.m_CanUpdate = true;
	}
	
	/// <summary>
	/// These getters read m_CurrentlySelectedOption, which only GenPackIconTouched assigns.
	/// </summary>
	public string GetChoice() {
		return m_CurrentlySelectedOption.GetOptionName();
	}

    public string GetRealCost()
    {
        return m_CurrentlySelectedOption.GetRealCostText();
	}
	
	public int GetCoinContentChosen() {
		return m_CurrentlySelectedOption.GetHowManyCoins();
	}

    public string GetIapKey()
    {
        return  m_CurrentlySelectedOption.GetIapKey();
    }
	

	void Update()
	{
		// Escape behaves like touching No.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			m_NoDelegate.CallDelegate();
		}
	}
}
