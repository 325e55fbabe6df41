/*
 * A collectable that shows a letter on a child TextMesh; SetText must run before GetLetter, which
 * reads that mesh.
 */
using UnityEngine;


public class LetterCollectable : Collectable 
{
    GameObject m_TextGO;
    TextMesh m_TextMesh;

    public void SetText(string s)
    {
        m_TextGO = transform.FindChild("letter").gameObject;
        m_TextMesh = m_TextGO.GetComponentInChildren<TextMesh>();
        m_TextMesh.text = s;
    }

    public string GetLetter()
    {
        return m_TextMesh.text;
    }

    public void Cleanup()
    {
    }

    public void Collect(GameLogic gl)  
	{
        gl.CollectLetter(this);

        PlayEvent();
	}
}
