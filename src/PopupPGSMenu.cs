/*
 * Menu for Play Game Services through the Prime31 plugin, with a sign-in/sign-out toggle, an
 * achievements button and a back button. Awake wires the touch handlers and sets the labels.
 * Update refreshes the sign-in button every frame and treats Escape as Back, which asks the
 * HomeScreen given through SetHomeScreen to hide the menu.
 */
using UnityEngine;
using Prime31;

//--------------------------------------------------------------------
public class PopupPGSMenu : Popup 
{
	public GUIDelegate		m_SignoutButtonDelegate;
	public GUIText			m_SignoutButtonText;
	public LocalizedString	m_SignoutButtonLoc;
	public LocalizedString 	m_SigninButtonLoc;
	public GUITexture 		m_SignOutButton;
	public Texture2D 		m_SigninTexture;
	public Texture2D 		m_SignoutTexture;

	public GUIDelegate		m_ShowAchievementsButtonDelegate;
	public GUIText			m_ShowAchievementsButtonText;
	public LocalizedString	m_ShowAchievementsButtonLoc;

	public GUIDelegate		m_BackButtonDelegate;

	HomeScreen				m_HomeScreen;

	//--------------------------------------------------------------------
	void Awake()
	{
		m_SignoutButtonDelegate.m_OnTouchedGUIDelegate = SignOutOrSignIn;
		m_ShowAchievementsButtonDelegate.m_OnTouchedGUIDelegate = ShowAchievements;

		m_BackButtonDelegate.m_OnTouchedGUIDelegate = Back;

		UpdateSignoutButtonText();

		m_ShowAchievementsButtonLoc.UpdateGuiText(ref m_ShowAchievementsButtonText);
	}

	//--------------------------------------------------------------------
	private void UpdateSignoutButtonText()
	{
		// Label and texture both follow the current sign-in state, which is read again on every
		// call.
		m_SignoutButtonText.text  		= PlayGameServices.isSignedIn() ? m_SignoutButtonLoc.Get() : m_SigninButtonLoc.Get();
		m_SignOutButton.texture 		= PlayGameServices.isSignedIn() ? m_SignoutTexture : m_SigninTexture;
	}

	//--------------------------------------------------------------------
	public void SetHomeScreen(HomeScreen homeScreen)
	{
		m_HomeScreen = homeScreen;
	}

	//--------------------------------------------------------------------
	private void SignOutOrSignIn(int idx, GameObject go)
	{
		if(PlayGameServices.isSignedIn() == true)
		{
			PlayGameServices.signOut();
		}
		else
		{
			// Sign-in shows the sign-in screen; the button updates when the result arrives via
			// Update.
			PlayGameServices.authenticate();
		}

		// After sign-out this shows the sign-in label and texture at once.
		UpdateSignoutButtonText();
	}

	//--------------------------------------------------------------------
	private void ShowAchievements(int idx, GameObject go)
	{
		// Does nothing while signed out.
		if(PlayGameServices.isSignedIn() == true)
		{
			PlayGameServices.showAchievements();
		}
	}

	//--------------------------------------------------------------------
	void Update()
	{
		// Polling every frame picks up sign-in results that arrive after authenticate returns.
		UpdateSignoutButtonText();

		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Back(0, null);
		}
	}

	//--------------------------------------------------------------------
	private void Back(int idx, GameObject go)
	{
		m_HomeScreen.HidePGSMenu();
	}

	//--------------------------------------------------------------------
}
