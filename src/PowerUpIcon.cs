/*
 * Serves as the base for touchable power-up icons. FixedUpdate polls for a touch ending on the
 * visible icon and calls the virtual Use once per new touch, only while updates are not skipped
 * and time is not stopped.
 */
using UnityEngine;

public class PowerUpIcon : MonoBehaviour {

    public GUITexture				m_Icon;

    protected GameLogic				m_GameLogic;
	
	private bool					lastTouched;
    private int                     m_CoinAmount;

    /// <summary>
    /// Starts true, so the icon ignores touches until a caller sets SkipUpdate to false.
    /// </summary>
    private bool					m_SkipUpdate = true;
	public bool						SkipUpdate{ 
	    get{ return m_SkipUpdate; } 
	  	set{ m_SkipUpdate = value; }
  	}
	
   	void Start () 
	{
		m_GameLogic = (GameLogic)FindObjectOfType(typeof(GameLogic));
	}
	
	void FixedUpdate () 
	{			
		if ( SkipUpdate )
			return;
		
		bool touched = m_Icon.enabled && ggTouchManager.TouchedGUITexture(0, TouchPhase.Ended, m_Icon);
		// Edge detection: a touch reported over several fixed steps triggers Use only on the
		// first, and nothing fires while timeScale is 0.
		if ( Time.timeScale > 0.0f && touched && lastTouched == false )
			Use();
		lastTouched = touched;
	}
	
	public virtual void ShowMe(bool b)
	{
		m_Icon.enabled = b;
		SetCoinAmount(m_CoinAmount);
	}
	
    public virtual void Use()
	{
			
	}

    public void SetCoinAmount(int ca)
    {
        m_CoinAmount = ca;
    }
}
