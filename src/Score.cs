/*
 * Keeps the player's coin total, shows it in a GUIText, and gives feedback when it changes. Init
 * sets the starting amount, Spend and Collect change it and each spawn a floating MinusX label
 * parented to the text, and Spend also starts a blink. Awake must run before any blink so the
 * original icon texture can be restored. Until Init is called, the total is zero.
 */
using UnityEngine;
using System.Collections;

public class Score : MonoBehaviour
{
	private int m_CurrentCoinAmount = 0;

	public GUIText m_GuiText;
	public GUITexture m_GuiTexture ;
	public Texture2D m_FlashIconTexture ;
	private Texture2D m_DefaultIconTexture ;
	public MinusX m_MinusXPrefab;
	private GameLogic m_GameLogic;
	private int m_StartupCoinAmount = 100 ;

	public Color m_MinusTwoColor = Color.red ;
	public float m_MinusTwoFadeDuration = 0.5f ;
	public Vector3 m_MinusTwoMoveStart = new Vector3( 0.01f, 0, 0 ) ;
	public Vector3 m_MinusTwoMoveOffset = new Vector3( 0.02f, 0, 0 ) ;

	public Color m_PlusTenColor = Color.white ;
	public float m_PlusTenFadeDuration = 0.5f ;
	public Vector3 m_PlusTenMoveStart = new Vector3( 0.01f, 0, 0 ) ;
	public Vector3 m_PlusTenMoveOffset = new Vector3( 0.02f, 0, 0 ) ;

	void Awake()
	{
		// Stores the icon's starting texture so BlinkCo can restore it after showing
		// m_FlashIconTexture.
		m_DefaultIconTexture = m_GuiTexture.texture as Texture2D ;
	}

	void UpdateText()
	{
		m_GuiText.text = m_CurrentCoinAmount.ToString() ;
	}
	
	/// <summary>
	/// Only checks, it does not spend. With 5 coins, CanSpend(7) gives -2 and returns false, and
	/// CanSpend(5) returns true because reaching exactly zero is allowed.
	/// </summary>
	public bool CanSpend( int howMuch )
	{
		return ( ( m_CurrentCoinAmount - howMuch ) >= 0 ) ;
	}
	
	// ---------------------------------------------------------------
	public void Spend( int howMuch )
	{
		// With an empty purse, nothing happens: no text update, no label and no blink.
		if( m_CurrentCoinAmount == 0 )
			return ;

		if( howMuch == 0 )
			return ;

		// Spend does not call CanSpend, so overspending clamps at zero. With 3 coins, Spend(5)
		// leaves 0, but the label still shows "5".
		m_CurrentCoinAmount -= howMuch ;
		if( m_CurrentCoinAmount < 0 )
			m_CurrentCoinAmount = 0 ;

		UpdateText() ;

		{
			// The label is parented to the coin text, so m_MinusTwoMoveStart is a local offset
			// from it. Collect passes true where this passes false.
			MinusX m = Object.Instantiate( m_MinusXPrefab ) as MinusX ;
			m.Init( m_MinusTwoColor, m_MinusTwoFadeDuration, m_MinusTwoMoveOffset, howMuch.ToString(), false ) ;
			m.transform.parent = m_GuiText.transform ;
			m.transform.localPosition = m_MinusTwoMoveStart ;
			m.transform.localRotation = Quaternion.identity ;
		}

		// One blink: about 0.15 s hidden and 0.15 s shown again, after a first 0.15 s wait.
		Blink( 1, 0.15f ) ;
	}
	
	// ---------------------------------------------------------------
	public void Collect( int howMuch )
	{
		if( howMuch == 0 )
			return ;

		m_CurrentCoinAmount += howMuch ;

		UpdateText() ;

		{
			MinusX m = Object.Instantiate( m_MinusXPrefab ) as MinusX ;
			m.Init( m_PlusTenColor, m_PlusTenFadeDuration, m_PlusTenMoveOffset, howMuch.ToString(), true ) ;
			m.transform.parent = m_GuiText.transform ;
			m.transform.localPosition = m_PlusTenMoveStart ;
			m.transform.localRotation = Quaternion.identity ;
		}
	}
	
	// ---------------------------------------------------------------
	public void Init( GameLogic gl, int a_StartupCoinAmount )
	{
		m_GameLogic = gl ;
		// Also updates the display right away, so the text never shows a stale value after Init.
		m_CurrentCoinAmount = m_StartupCoinAmount = a_StartupCoinAmount ;
		UpdateText() ;
	}
	
	// ---------------------------------------------------------------
	public int GetCurrentCoinAmount()
	{
		return m_CurrentCoinAmount ;
	}

	// ------------------------------------------------
	public void Blink( int blinkCount, float blinkDuration )
	{
		// A count of zero or less ends the chain that BlinkCo restarts for the remaining blinks.
		if( blinkCount <= 0 )
			return ;

		StartCoroutine( BlinkCo( blinkCount, blinkDuration ) ) ;
	}
	
	// ---------------------------------------------------------------
	IEnumerator BlinkCo( int blinkCount, float blinkDuration )
	{
		// Each cycle waits, hides the text and shows the flash icon, waits again, restores both,
		// then starts a new coroutine with one fewer blink.
		yield return new WaitForSeconds( blinkDuration ) ;

		m_GuiText.enabled = false ;
		m_GuiTexture.texture = m_FlashIconTexture ;

		yield return new WaitForSeconds( blinkDuration ) ;
		m_GuiText.enabled = true ;
		m_GuiTexture.texture = m_DefaultIconTexture ;

		Blink( blinkCount - 1, blinkDuration ) ;
	}
	
	// ---------------------------------------------------------------
	public void ShowMe( bool b )
	{
		m_GuiTexture.enabled = b ;
		m_GuiText.enabled = b ;
	}
}
