/*
 * Shows its renderer only while it is closer than m_Distance to the main camera, checked each time
 * UpdateRenderer is called.
 */
using UnityEngine;

public class CullRenderer : MonoBehaviour {

	public float 		m_Distance = 100f;

	// Use this for initialization
	void Start () {
	}


	void OnDestroy()
	{
	}

	public void UpdateRenderer()
	{
		if (Vector3.Distance(transform.position, Camera.main.transform.position) < m_Distance)
		{
			renderer.enabled = true;
		}
		else
		{
			renderer.enabled = false;
		}
	}
}
