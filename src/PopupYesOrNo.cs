/*
 * Serves as the base for two-button popups, exposing Yes and No icons and their touch delegates
 * for subclasses and callers to wire.
 */
using UnityEngine;

public class PopupYesOrNo : Popup
{
	public GUITexture			m_YesIcon;
	public GUITexture			m_NoIcon;

	public GUIDelegate			m_YesDelegate;
	public GUIDelegate			m_NoDelegate;
}
