/*
 * Condition that is true once the seconds since the level loaded reach param 0; for example, a
 * threshold of 3 is true at 3.0 s.
 */
using UnityEngine;

[AddComponentMenu("CyleTor/Condition Components/Level Startup Time")]
public class ggConditionLevelStartupTime : ggComponentBase
{
	public static int ParamsCount { get { return 1; } }
	public static int ThresholdParamIndex { get { return 0; } }
	public float ThresholdParam { get { return m_Params[ThresholdParamIndex]; } set { m_Params[ThresholdParamIndex] = value; } }

	public override bool GetReturnValue()
	{
		return Time.timeSinceLevelLoad >= ThresholdParam;
	}
}
