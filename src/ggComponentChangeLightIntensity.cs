/*
 * Sets this object's light intensity to param 0, either at once or blended over param 1 seconds.
 * The blend runs in a coroutine that interpolates linearly each frame, then sets the exact target
 * and removes this component.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("CyleTor/Components/Change Light Intensity")]
public class ggComponentChangeLightIntensity : ggComponentBase
{
	public static int ParamsCount { get { return 2; } }
	public static int NewIntensityParamIndex { get { return 0; } }
	public float NewIntensityParam { get { return m_Params[NewIntensityParamIndex]; } set { m_Params[NewIntensityParamIndex] = value; } }
	public static int BlendDurationParamIndex { get { return 1; } }
	public float BlendDurationParam { get { return m_Params[BlendDurationParamIndex]; } set { m_Params[BlendDurationParamIndex] = value; } }

	void Start()
	{
		if (BlendDurationParam > 0.0f)
		{
			StartCoroutine (Coroutine (light.intensity));
		}
		else
		{
			light.intensity = NewIntensityParam;
		}
	}
	
	/// <summary>
	/// Duration and target are read once, so later param edits don't change a running blend; for
	/// example, going from 1 to 3 over 2 s, the intensity is 2 at 1 s.
	/// </summary>
	private IEnumerator Coroutine (float a_StartIntensity)
	{
		float curTime = Time.time;
		float curInterval = BlendDurationParam;
		float curNewIntensityParam = NewIntensityParam;

	    while (true)
	    {
			float ratio = (Time.time - curTime) / curInterval;
			// The loop stops once ratio passes 1; the exact target is then set below.
			if (ratio > 1.0f)
			{
				break;
			}

			light.intensity = Mathf.Lerp(a_StartIntensity, curNewIntensityParam, ratio);
			
			yield return new WaitForEndOfFrame();
	    }
		
		light.intensity = curNewIntensityParam;
		Destroy(this);
	}
}
