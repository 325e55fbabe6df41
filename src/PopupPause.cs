/*
 * References for the pause popup's continue, restart and stop icons and buttons.
 */
using UnityEngine;

public class PopupPause : Popup 
{
	public GUITexture	m_ContinueIcon;
	public GUITexture	m_RestartIcon;
	public GUITexture	m_StopIcon;

	public GUIDelegate 	m_ContinueDelegate;
	public GUIDelegate 	m_RestartDelegate;
	public GUIDelegate 	m_StopDelegate;
}
