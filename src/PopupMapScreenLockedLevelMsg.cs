/*
 * Fills the message text's format placeholders with star count and level index.
 */
using UnityEngine;

public class PopupMapScreenLockedLevelMsg : Popup 
{
	public GUIText 			m_Text;

	public void UpdateText(int starCount, int levelIdx)
	{
		// Update text
		m_Text.text = string.Format(m_Text.text, starCount, levelIdx);
	}
}
