/*
 * Shows frames per second, computed as one over smoothed frame time, in an on-screen box.
 */
using UnityEngine;

public class ggDisplayFramerate : MonoBehaviour 
{	
	private float m_CurrentFPS;
	
	public Rect m_Rect = new Rect(10,10,100,20);
	void Update ()
	{
		m_CurrentFPS = 1.0f/ Time.smoothDeltaTime;
	}
    
    void OnGUI()
    {
		GUI.TextArea(m_Rect, string.Format("{0:0.0}",m_CurrentFPS));
    }
}
