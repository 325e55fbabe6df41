/*
 * Ramps the material's _Cutoff from 0 toward 0.99 over the particle system's duration, curved by
 * m_Exponent, then holds it at 0.99.
 */
using UnityEngine;

public class CloudPartShaderController : MonoBehaviour
{
	public float	m_Exponent = 1f;
	float	m_Duration;
	float startTime;
	int tagID;

	// Use this for initialization
	void Start () {
		startTime = Time.timeSinceLevelLoad;
		tagID = Shader.PropertyToID("_Cutoff");
		m_Duration = particleSystem.duration;
	}
	
	void FixedUpdate ()
	{
		float F = Mathf.Clamp((Time.timeSinceLevelLoad-startTime) / m_Duration, 0f, 0.99f);
		F = Mathf.Pow(F, m_Exponent);
		renderer.material.SetFloat(tagID, F);
	}
}
