/*
 * Base for attached components: float parameters, and GetReturnValue false by default.
 */
using UnityEngine;

[AddComponentMenu("")]
public class ggComponentBase : MonoBehaviour
{
	public float[] m_Params;

	public virtual bool GetReturnValue()
	{
		return false;
	}
}
