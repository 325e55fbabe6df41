/*
 * On start, sets the x scale to its initial value times 1.5 divided by the screen aspect ratio.
 */
using UnityEngine;

public class GUIAutoScaler : MonoBehaviour
{
	// used for dynamic screen sizes.
	
	Vector3 m_InitialLocalScale;
	
	void Start ()
	{
		m_InitialLocalScale = transform.localScale;
		FixScale();
	}
	
	void FixScale()
	{	
		float ratio = (float)Screen.width / (float)Screen.height;
		float multiplier = 1.5f;
		// At 1920x1080 the ratio is about 1.78, so the multiplier is about 0.84; a 3:2 screen
		// gives exactly 1.
		float scaleMultiplier = multiplier / ratio;
		
		transform.localScale = new Vector3( m_InitialLocalScale.x * scaleMultiplier, m_InitialLocalScale.y, m_InitialLocalScale.z);
		
	}
}
