/*
 * Shows a yes/no popup that fills the needed star count into its message and treats Escape as No.
 */
using UnityEngine;

public class PopupUnlockCapitolLevel : PopupYesOrNo
{
	public		GUIText		m_Text;
	public		Texture		m_YesGreyedOut;
		
	public void UpdateText(int m_StarCountNeeded)
	{
		// The current text is the format string, so its placeholder is replaced by the count and a
		// second call finds no placeholder left.
		m_Text.text = string.Format( m_Text.text, m_StarCountNeeded );
	}
	
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			m_NoDelegate.CallDelegate();
		}
	}
}
