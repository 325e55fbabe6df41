/*
 * Shows and spends the player's star total. The total is read from GameApplication.StarCount, and
 * every spend is written back there.
 */
using UnityEngine;

public class StarCountUI : MonoBehaviour 
{
	public GUIText m_GuiText ;
	
	private int m_TotalStarCount = 0 ;

	// Use this for initialization
	void Awake () 
	{
		Reset() ;
	}
	
	// ---------------------------------------------------
	public void Reset()
	{
		m_TotalStarCount = GameApplication.StarCount ;
		m_GuiText.text = m_TotalStarCount.ToString() ;
	}

	// ---------------------------------------------------
	public void Show( bool b )
	{
		ggGameObject.SetActiveRecursivelyOK( gameObject, b ) ;
	}

	// ---------------------------------------------------
	public bool CanSpend( int howManyStars )
	{
		// Spend does not call this itself, so callers must check first.
		return ( howManyStars <= m_TotalStarCount ) ;
	}
	
	// ---------------------------------------------------
	public void Spend( int howManyStars )
	{
		// Writes the lowered total back to GameApplication.StarCount, then Reset reads it again
		// and refreshes the text.
		m_TotalStarCount -= howManyStars ;
		
		GameApplication.StarCount = m_TotalStarCount ;
		Reset() ;
	}


	// ---------------------------------------------------
	public int GetTotalStarCount()
	{
		return m_TotalStarCount ;
	}
}
