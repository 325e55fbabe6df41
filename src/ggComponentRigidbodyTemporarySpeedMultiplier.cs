/*
 * Scales this rigidbody's velocity by param 0, easing the factor back over param 1 seconds, then
 * removes itself. Start applies the full factor. Each Update computes the new factor and
 * multiplies the velocity by new over previous, so the velocity carries only the current factor.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("CyleTor/Components/Rigidbody Speed Multiplier")]
public class ggComponentRigidbodyTemporarySpeedMultiplier : ggComponentBase
{
	private float	m_CurrentSpeedMultiplierParam;
	private float	m_StartTime;

	public static int ParamsCount { get { return 2; } }
	public static int SpeedMultiplierParamIndex { get { return 0; } }
	public float SpeedMultiplierParam { get { return m_Params[SpeedMultiplierParamIndex]; } set { m_Params[SpeedMultiplierParamIndex] = value; } }
	public static int DurationParamIndex { get { return 1; } }
	public float DurationParam { get { return m_Params[DurationParamIndex]; } set { m_Params[DurationParamIndex] = value; } }

	void Start()
	{
		m_CurrentSpeedMultiplierParam = SpeedMultiplierParam;
		m_StartTime = Time.time;

		// A zero duration keeps the factor fixed and never schedules removal.
		if(DurationParam != 0.0f)
		{
			StartCoroutine(DestroyCoroutine(DurationParam));
		}

		// Update then applies only each change of the factor, so the velocity carries one factor.
		rigidbody.velocity *= m_CurrentSpeedMultiplierParam;
	}

	void OnDestroy()
	{
	}
	
	/// <summary>
	/// If the factor falls from 2 to 1.5 between frames, the velocity is multiplied by 0.75.
	/// </summary>
	void Update()
	{
		float previousSpeedMultiplier = m_CurrentSpeedMultiplierParam;
		if(DurationParam != 0.0f)
		{
			// ggMath.LerpSafe gets the elapsed fraction of the duration; for example, 2 s into 4 s
			// gives 0.5.
			m_CurrentSpeedMultiplierParam = ggMath.LerpSafe(SpeedMultiplierParam, 1.0f, ((Time.time - m_StartTime) / DurationParam));
		}
		else
		{
			m_CurrentSpeedMultiplierParam = SpeedMultiplierParam;
		}
		
		// A zero factor left no speed to scale back.
		if(previousSpeedMultiplier != 0.0f)
			rigidbody.velocity *= m_CurrentSpeedMultiplierParam / previousSpeedMultiplier;
	}
	
	private IEnumerator DestroyCoroutine(float a_DurationParam)
	{
		yield return new WaitForSeconds(a_DurationParam);
		Destroy(this);
	}
}
