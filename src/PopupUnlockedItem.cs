/*
 * Holds the text and icon references for an unlocked-item message; it has no behaviour of its own.
 */
using UnityEngine;

public class PopupUnlockedItem : Popup
{
	public GUIText		m_Msg;
	public GUIText		m_ItemTitle;
	public GUIText		m_ItemDesc;
	public GUITexture	m_ItemIcon;
}
