/*
 * Condition that is true when this object has a rigidbody whose speed is at least param 0; for
 * example, a threshold of 5 and a speed of 5 gives true.
 */
using UnityEngine;

[AddComponentMenu("CyleTor/Condition Components/Condition Velocity")]
public class ggConditionCheckRigidbodyVelocity : ggComponentBase
{
	public static int ParamsCount { get { return 1; } }
	public static int VelocityThresholdParamIndex { get { return 0; } }
	public float VelocityThresholdParam { get { return m_Params[VelocityThresholdParamIndex]; } set { m_Params[VelocityThresholdParamIndex] = value; } }

	public override bool GetReturnValue()
	{
		return rigidbody != null && rigidbody.velocity.magnitude >= VelocityThresholdParam;
	}
}
