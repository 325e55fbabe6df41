/*
 * Destroys the whole game object, not just this component, TimeToLiveParam seconds after the
 * component starts.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("CyleTor/Components/Suicide")]
public class ggComponentSuicide : ggComponentBase
{
	public static int ParamsCount { get { return 1; } }
	public static int TimeToLiveParamIndex { get { return 0; } }
	public float TimeToLiveParam { get { return m_Params[TimeToLiveParamIndex]; } set { m_Params[TimeToLiveParamIndex] = value; } }

	void Start()
	{
		StartCoroutine(Suicide());
	}
	
	IEnumerator Suicide()
	{
		yield return new WaitForSeconds(TimeToLiveParam);
		// Removing the object also removes this and every other attached component.
		Destroy(gameObject);
	}
}
