/*
 * Turns the first touch into button presses on the sibling GUITexture. Each frame, Update checks
 * whether a Began or Ended touch lands inside the texture's screen rectangle. It then applies the
 * matching event list, shows the valid texture while pressed and calls the delegate at the
 * configured phase. A Began or Ended touch outside the rectangle after a press inside restores the
 * texture and applies the canceled list. Show and SetCanUpdate turn this handling on and off.
 */
using UnityEngine;

public class GUIDelegate : MonoBehaviour
{
	public delegate void OnTouchedGUIDelegate ( int idx, GameObject go );

	public OnTouchedGUIDelegate m_OnTouchedGUIDelegate = null;
	public bool m_CanUpdate = true;								// depends if this delegate should react to touch events or not
	
	public Camera m_CustomCamera = null; 						// if we need to use a different camera than the main one
	public TouchPhase m_TouchPhaseToCallDelegate = TouchPhase.Ended;	// phase at which to call delegate
	
	bool m_ChangeTexture = false;
	public bool m_StayValidOnEnded = false;
	public Texture2D m_OnValidTexture;
	Texture2D m_SavedTexture;
	
	public bool m_CheckGuiTextureSiblingVisibility = false;
	
	public ggEventListHolder m_OnBeganTouchEventList;
	public ggEventListHolder m_OnEndedTouchEventList;
	public ggEventListHolder m_OnCanceledTouchEventList;
	bool wasInOnBegan;
	
	void Awake()
	{
		// ResetTexture only restores the texture if a valid texture was set at Awake;
		// m_SavedTexture keeps the original texture so it can be restored.
		m_ChangeTexture = (m_OnValidTexture != null);
		m_SavedTexture = (Texture2D)guiTexture.texture;
	
		if (m_CustomCamera == null)
			m_CustomCamera = Camera.main;
	}
	
	
	void Update()
	{
		if (ggTouchManager.touchCount == 0)
			return;
		
		if (!m_CanUpdate)
			return;
		
		if (m_CheckGuiTextureSiblingVisibility)
			if (guiTexture && !guiTexture.enabled)
				return;
		
		TouchPhase tp = ggTouchManager.GetTouchPhase(0);
		// Only Began, Ended and Canceled are handled, so a finger dragged off the button is only
		// noticed at its next Began or Ended.
		if (tp == TouchPhase.Stationary || tp == TouchPhase.Moved)
			return;
		
		if (tp == TouchPhase.Canceled)
		{
			ResetTexture();
			return;
		}
		
		Vector2 touchPos;
		bool touched = ggTouchManager.GetTouchPos(0, out touchPos);
		if (!touched)
			return;
		
		Rect screenRect = guiTexture.GetScreenRect( m_CustomCamera );
		// The rectangle is offset by the camera's pixel rect so it is in the same space as the
		// touch position when the camera viewport does not start at the origin.
		screenRect.x += m_CustomCamera.pixelRect.x;
		screenRect.y += m_CustomCamera.pixelRect.y;
		
		if (screenRect.Contains( touchPos ))
		{
			// if we've hit the gui texture
			if (tp == TouchPhase.Began)
			{
				if (m_OnBeganTouchEventList)
					m_OnBeganTouchEventList.Apply();
				
				wasInOnBegan = true;
				
				if (m_OnValidTexture != null)
					guiTexture.texture = m_OnValidTexture;

				// do we need to call the delegate now?
				if (m_TouchPhaseToCallDelegate == TouchPhase.Began)
					CallDelegate();
			}
			
			// if we've Ended
			else if (tp == TouchPhase.Ended)
			{
				if (m_OnEndedTouchEventList)
					m_OnEndedTouchEventList.Apply();
				
				if (!m_StayValidOnEnded)
					ResetTexture();
				
				// do we need to call the delegate now?
				if (m_TouchPhaseToCallDelegate == TouchPhase.Ended)
					CallDelegate();
				
				wasInOnBegan = false;
			}
		}
		else
		{
			if (wasInOnBegan)
			{
				ResetTexture();
				
				if (m_OnCanceledTouchEventList)
					m_OnCanceledTouchEventList.Apply();
				
				wasInOnBegan = false;
			}
		}
	}
	
	public void CallDelegate()
	{
		if (m_OnTouchedGUIDelegate != null)
		{
			// The index passed is always 0, and the default button sound plays only when a
			// delegate is set.
			m_OnTouchedGUIDelegate( 0, gameObject );
			
			// universal sfx if it exists
			if (GameLogicGlobalSettings.s_DefaultUIButtonSound != null)
				ggAudioManager.Instance.Play( GameLogicGlobalSettings.s_DefaultUIButtonSound, ggAudioManager.eAudioType.SoundFX );	
		}
	}
	
	void ResetTexture()
	{
		if (!m_ChangeTexture)
			return;
			
		guiTexture.texture = m_SavedTexture;
	}
	
	public void Show( bool b )
	{
		guiTexture.enabled = b;
		m_CanUpdate = b;
	}	
	
	public void SetCanUpdate( bool b ) { m_CanUpdate = b; }
	
	/// <summary>
	/// m_ChangeTexture is not recomputed here, so ResetTexture still depends on whether a valid
	/// texture existed at Awake.
	/// </summary>
	public void InverseValidAndSavedTextures( bool callResetTexture )
	{
		Texture2D t = m_SavedTexture;
		m_SavedTexture = m_OnValidTexture;
		m_OnValidTexture = t;
		
		if (callResetTexture)
			ResetTexture();
	}
	
}
