/*
 * Multiplies the scene-wide Physics.gravity by param 0, either at once or blended over param 1
 * seconds; the blend then removes this component. The blend scales the gravity captured at its
 * start, so any value set elsewhere during it is overwritten each frame.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("CyleTor/Components/Change Light Intensity")]
public class ggComponentSetGravityMultiplier : ggComponentBase
{
	public static int ParamsCount { get { return 2; } }
	public static int NewGravityMultiplierParamIndex { get { return 0; } }
	public float NewGravityMultiplierParam { get { return m_Params[NewGravityMultiplierParamIndex]; } set { m_Params[NewGravityMultiplierParamIndex] = value; } }
	public static int BlendDurationParamIndex { get { return 1; } }
	public float BlendDurationParam { get { return m_Params[BlendDurationParamIndex]; } set { m_Params[BlendDurationParamIndex] = value; } }

	void Start()
	{
		if (BlendDurationParam > 0.0f)
		{
			StartCoroutine (Coroutine (Physics.gravity));
		}
		else
		{
			// This multiplies the current gravity rather than setting it, so applying ×2 twice
			// gives ×4.
			Physics.gravity *= NewGravityMultiplierParam;
		}
	}
	
	private IEnumerator Coroutine (Vector3 a_StartGravity)
	{
		float curTime = Time.time;
		float curInterval = BlendDurationParam;
		float curNewGravityMultiplierParam = NewGravityMultiplierParam;

	    while (true)
	    {
			float ratio = (Time.time - curTime) / curInterval;
			if (ratio > 1.0f)
			{
				break;
			}

			// With gravity -10, target 2 and a duration of 1 s, the factor is 1.5 at 0.5 s, giving
			// -15.
			Physics.gravity = a_StartGravity * Mathf.Lerp(1.0f, curNewGravityMultiplierParam, ratio);
			
			yield return new WaitForEndOfFrame();
	    }
		
		Physics.gravity = a_StartGravity * curNewGravityMultiplierParam;
		Destroy(this);
	}
}
