/*
 * Fills a GUIText from a LocalizedString in Awake, then lets callers put a number into it.
 */
using UnityEngine;


public class LocalizedGuiText : MonoBehaviour 
{
    public LocalizedString  m_LocString;
    public GUIText  m_TextToInitialize;

	// Use this for initialization
	void Awake () 
	{
        if (m_LocString == null)
            return;

        m_LocString.UpdateGuiText(ref m_TextToInitialize);
	}

    /// <summary>
    /// Replaces every "&lt;n&gt;"; -1 is written as infinite, and e.g. 5 turns "&lt;n&gt; lives"
    /// into "5 lives".
    /// </summary>
    public void ReplaceInteger(int i)
    {
        if (i == -1)
        {
            m_TextToInitialize.text = m_TextToInitialize.text.Replace("<n>", "infinite");
        }
        else
        {
            m_TextToInitialize.text = m_TextToInitialize.text.Replace("<n>", i.ToString());
        }
    }
}
