/*
 * Implements a settings popup whose buttons toggle music, sound effects and the Facebook
 * connection, restore purchases, open credits and close. Awake wires each button and captures the
 * "on" textures from the button graphics. SetHomeScreen must be called before any button is used,
 * since every handler and sync method goes through m_HomeScreen. Each toggle asks the home screen
 * to switch state and then re-reads that state to refresh icon and label, so the buttons follow
 * the home screen rather than a local flag.
 */
using UnityEngine;
using Prime31;

public class PopupSettings : Popup
{
	public GUIDelegate		m_MusicButtonDelegate;
	public GUIText			m_MusicButtonText;	
	public LocalizedString	m_MusicButtonLocEnable;
	public LocalizedString	m_MusicButtonLocDisable;	
	
	public GUIDelegate		m_SoundFXButtonDelegate;
	public GUIText			m_SoundFXButtonText;	
	public LocalizedString m_SoundFXButtonLocEnable;
	public LocalizedString m_SoundFXButtonLocDisable;
	
	public GUIDelegate		m_FacebookButtonDelegate;
	public GUIText			m_FacebookButtonText;	
	public LocalizedString	m_FacebookButtonLocEnable;
	public LocalizedString	m_FacebookButtonLocDisable;

	public GUIDelegate m_RestorePurchasesButtonDelegate;
	public GUIDelegate 	m_CreditsButtonDelegate;
	public GUIDelegate 	m_BackButtonDelegate;

	/// <summary>
	/// Taken in Awake from each button's initial texture; the off textures come from the inspector.
	/// </summary>
	Texture 			m_MusicOnTexture;
	Texture 			m_SoundFXOnTexture;
	
	public	Texture 	m_MusicOffTexture;
	public	Texture 	m_SoundFXOffTexture;

    private HomeScreen m_HomeScreen;

	void Awake()
	{	
		m_MusicButtonDelegate.m_OnTouchedGUIDelegate = SwitchMusic;
		m_SoundFXButtonDelegate.m_OnTouchedGUIDelegate = SwitchSoundFX;
		m_FacebookButtonDelegate.m_OnTouchedGUIDelegate = Facebook;
        // The restore button is optional; when unassigned, it gets no handler.
        if (m_RestorePurchasesButtonDelegate != null)
        {
            m_RestorePurchasesButtonDelegate.m_OnTouchedGUIDelegate = RestorePurchases;
        }
        m_CreditsButtonDelegate.m_OnTouchedGUIDelegate = Credits;
		m_BackButtonDelegate.m_OnTouchedGUIDelegate = Back;
		
		m_MusicOnTexture = m_MusicButtonDelegate.guiTexture.texture;
		m_SoundFXOnTexture = m_SoundFXButtonDelegate.guiTexture.texture;
	}

    public void SetHomeScreen(HomeScreen homeScreen)
    {
        m_HomeScreen = homeScreen;		
        SyncMusicButton();
        SyncSoundFXButton();
        SyncFacebookButton();
    }
	
	void SyncMusicButton()
	{
		m_MusicButtonDelegate.guiTexture.texture = m_HomeScreen.GetMusicEnabled() ? m_MusicOnTexture : m_MusicOffTexture;		
		// The label names the action a touch will perform, so enabled music shows the disable
		// string.
		if (m_HomeScreen.GetMusicEnabled())
		{
			m_MusicButtonLocDisable.UpdateGuiText(ref m_MusicButtonText);
		}
		else
		{
			m_MusicButtonLocEnable.UpdateGuiText(ref m_MusicButtonText);
		}
	}

	void SwitchMusic(int idx, GameObject go)
	{
		m_HomeScreen.ToggleMusic();
		SyncMusicButton();		
	}
	
	void SyncSoundFXButton()
	{
		m_SoundFXButtonDelegate.guiTexture.texture = m_HomeScreen.GetSoundFXEnabled() ? m_SoundFXOnTexture : m_SoundFXOffTexture;		
		if (m_HomeScreen.GetSoundFXEnabled())
		{
			m_SoundFXButtonLocDisable.UpdateGuiText(ref m_SoundFXButtonText);
		}
		else
		{
			m_SoundFXButtonLocEnable.UpdateGuiText(ref m_SoundFXButtonText);
		}
	}
	
	void SwitchSoundFX(int idx, GameObject go)
	{
		m_HomeScreen.ToggleSoundFX();
		SyncSoundFXButton();
	}

	void Facebook(int idx, GameObject go)
	{			
		// The Facebook label is not refreshed here; SyncFacebookButton is public so it can be
		// called once the new state is known.
		m_HomeScreen.ToggleFacebookConnectionState();
	}
	
	public void SyncFacebookButton()
	{
		// The label follows the SDK's login state rather than anything stored by this popup.
		if (FB.IsLoggedIn)
		{
			m_FacebookButtonLocDisable.UpdateGuiText(ref m_FacebookButtonText);
		}
		else
		{
			m_FacebookButtonLocEnable.UpdateGuiText(ref m_FacebookButtonText);
		}
	}
	
	void RestorePurchases(int idx, GameObject go)
	{
        // The callback runs for each restored product id, and each one unlocks the matching game
        // section.
        IAP.restoreCompletedTransactions((productId) =>
          {
              Debug.Log("restored purchased product: " + productId);
              GameApplication.HaveJustUnlockedGameSection(productId, true);
          });
	}	
	
	void Credits(int idx, GameObject go)
	{
		m_HomeScreen.ShowCredits();
	}
	
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape goes through Back; the arguments are unused there.
			Back(0, null);
		}
	}
	
	void Back(int idx, GameObject go)
	{
		m_HomeScreen.HideSettings(true);
	}
}
