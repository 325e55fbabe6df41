using UnityEngine;
using System.Collections;

/// <summary>
/// The "02_HomeScreen" scene: Play opens the world map, Settings and Play Games open their popups,
/// which call back here for music, sound FX, Facebook, the credits and closing. While a popup is
/// open the home buttons are hidden and the popup handles its own touches and Escape.
/// </summary>
public class HomeScreen : MonoBehaviour
{
	public GUITexture		m_PlayButton;
	public GUITexture		m_SettingsButton;
	public GUITexture		m_PlayGamesButton;

	public PopupSettings	m_PopupSettingsPrefab;
	public PopupPGSMenu		m_PopupPGSMenuPrefab;
	public GameObject		m_CreditsPrefab;

	public AudioSource		m_Music;
	public string			m_WorldMapName = "Map";

	private PopupSettings	m_PopupSettings;
	private PopupPGSMenu	m_PopupPGSMenu;
	private GameObject		m_Credits;
	private float			m_IgnoreInputUntil;

	// The game session is counted once a start, not each time the home screen shows again.
	private static bool		s_GameSessionAdded;

	void Start()
	{
		ApplyMusic();
		ApplySoundFX();

		if (!s_GameSessionAdded)
		{
			s_GameSessionAdded = true;
			GameApplication.AddGlobalGameSession();
		}

		// A player who was connected last time is logged back in.
		if (GameApplication.GetConnectedToFacebook() && !FB.IsLoggedIn)
		{
			FB.Login(GameApplication.GetFacebookLoginScope(), OnFacebookLogin);
		}

		IgnoreInputForABit();
	}

	void Update()
	{
		// The touch or key that closed a popup must not also reach the home buttons.
		if (Time.realtimeSinceStartup < m_IgnoreInputUntil)
			return;

		if (m_PopupSettings != null || m_PopupPGSMenu != null)
			return;

		// As on the other screens, the back key leaves this one; before the home screen there is
		// only the game itself.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
			return;
		}

		if (Touched(m_PlayButton))
		{
			GameApplication.LoadAndAssignCurrentWorldMap(m_WorldMapName);
		}
		else if (Touched(m_SettingsButton))
		{
			m_PopupSettings = (PopupSettings)Instantiate(m_PopupSettingsPrefab);
			m_PopupSettings.SetHomeScreen(this);
			ShowButtons(false);
		}
		else if (Touched(m_PlayGamesButton))
		{
			m_PopupPGSMenu = (PopupPGSMenu)Instantiate(m_PopupPGSMenuPrefab);
			m_PopupPGSMenu.SetHomeScreen(this);
			ShowButtons(false);
		}
	}

	bool Touched(GUITexture button)
	{
		return button != null && button.enabled && ggTouchManager.TouchedGUITexture(0, TouchPhase.Ended, button);
	}

	void ShowButtons(bool b)
	{
		if (m_PlayButton != null) m_PlayButton.enabled = b;
		if (m_SettingsButton != null) m_SettingsButton.enabled = b;
		if (m_PlayGamesButton != null) m_PlayGamesButton.enabled = b;
	}

	void IgnoreInputForABit()
	{
		m_IgnoreInputUntil = Time.realtimeSinceStartup + 0.5f;
	}

	//--------------------------------------------------------------------
	public bool GetMusicEnabled()
	{
		return GameApplication.IsMusicEnabled();
	}

	public void ToggleMusic()
	{
		GameApplication.SetMusicEnabled(!GameApplication.IsMusicEnabled());
		ApplyMusic();
	}

	void ApplyMusic()
	{
		bool on = GameApplication.IsMusicEnabled();
		if (ggAudioManager.Instance != null)
		{
			ggAudioManager.Instance.SetMusicEnabled(on);
		}
		if (m_Music != null)
		{
			if (on)
				m_Music.Play();
			else
				m_Music.Stop();
		}
	}

	public bool GetSoundFXEnabled()
	{
		return GameApplication.IsSFXEnabled();
	}

	public void ToggleSoundFX()
	{
		GameApplication.SetSFXEnabled(!GameApplication.IsSFXEnabled());
		ApplySoundFX();
	}

	void ApplySoundFX()
	{
		// Voices follow the sound FX setting, as in a level.
		if (ggAudioManager.Instance != null)
		{
			ggAudioManager.Instance.SetSoundFXEnabled(GameApplication.IsSFXEnabled());
			ggAudioManager.Instance.SetVoiceEnabled(GameApplication.IsSFXEnabled());
		}
	}

	//--------------------------------------------------------------------
	public void ToggleFacebookConnectionState()
	{
		if (FB.IsLoggedIn)
		{
			FB.Logout();
			GameApplication.SetConnectedToFacebook(false);
			SyncFacebookButton();
		}
		else
		{
			// The button follows the login state once the answer arrives.
			FB.Login(GameApplication.GetFacebookLoginScope(), OnFacebookLogin);
		}
	}

	void OnFacebookLogin(FBResult result)
	{
		GameApplication.SetConnectedToFacebook(FB.IsLoggedIn);
		if (FB.IsLoggedIn && GamesparksManager.IsEnabled())
		{
			GamesparksManager.Init();
		}
		SyncFacebookButton();
	}

	void SyncFacebookButton()
	{
		if (m_PopupSettings != null)
		{
			m_PopupSettings.SyncFacebookButton();
		}
	}

	//--------------------------------------------------------------------
	/// <summary>
	/// The credits cover the settings, whose buttons stay inert until the credits are gone; the next
	/// touch or Back removes them.
	/// </summary>
	public void ShowCredits()
	{
		if (m_Credits != null)
			return;

		m_Credits = (GameObject)Instantiate(m_CreditsPrefab);
		EnableSettingsButtons(false);
		ggTouchManager.AddProcessTouchDelegate(ProcessCreditsTouch);
	}

	void ProcessCreditsTouch(int id, TouchPhase phase)
	{
		if (id == 0 && phase == TouchPhase.Began)
		{
			HideCredits();
		}
	}

	void HideCredits()
	{
		if (m_Credits == null)
			return;

		ggTouchManager.RemoveProcessTouchDelegate(ProcessCreditsTouch);
		Destroy(m_Credits);
		m_Credits = null;
		// The touch that removed the credits must end before the settings buttons answer again.
		StartCoroutine(EnableSettingsButtonsCo());
	}

	IEnumerator EnableSettingsButtonsCo()
	{
		yield return new WaitForSeconds(0.5f);
		EnableSettingsButtons(true);
	}

	void EnableSettingsButtons(bool b)
	{
		if (m_PopupSettings == null)
			return;

		foreach (GUIDelegate d in m_PopupSettings.GetComponentsInChildren<GUIDelegate>())
		{
			d.m_CanUpdate = b;
		}
	}

	/// <summary>
	/// Closes the settings (and the credits over them); savePrefs writes the changed settings to
	/// storage at once.
	/// </summary>
	public void HideSettings(bool savePrefs)
	{
		HideCredits();

		if (m_PopupSettings != null)
		{
			Destroy(m_PopupSettings.gameObject);
			m_PopupSettings = null;
		}

		if (savePrefs)
		{
			PlayerPrefs.Save();
		}

		ShowButtons(true);
		IgnoreInputForABit();
	}

	public void HidePGSMenu()
	{
		if (m_PopupPGSMenu != null)
		{
			Destroy(m_PopupPGSMenu.gameObject);
			m_PopupPGSMenu = null;
		}

		ShowButtons(true);
		IgnoreInputForABit();
	}

	void OnDestroy()
	{
		if (m_Credits != null)
		{
			ggTouchManager.RemoveProcessTouchDelegate(ProcessCreditsTouch);
		}
	}
}
