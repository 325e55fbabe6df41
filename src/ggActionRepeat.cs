/*
 * Runs an event list over and over: after an optional first wait of m_Timer seconds it applies
 * m_EventListHolder, then waits m_PauseDuration seconds and repeats. The shared counter
 * m_CoroutineID ends a loop when Setup or FNC_StopCoroutine bumps it, and a disabled component
 * keeps looping but skips the apply.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("CyleTor/Actions/Repeat")]
public class ggActionRepeat : ggActionBase
{
	public float m_Timer = 0f;
	public bool m_PlayAtStartup = true;
	public float m_PauseDuration = 5.0f;
	private int m_CoroutineID = 0;

	void Start()
	{
		if (!m_PlayAtStartup)
		{
			return;
		}

		Setup();
	}

	public void FNC_Setup()
	{
		Setup();
	}

	public void FNC_StopCoroutine()
	{
		m_CoroutineID++;
	}

	public override void Setup()
	{
		if (m_EventListHolder == null)
		{
			return;
		}

		if (m_Debug)
		{
			Debug.Log("ggActionRepeat.Setup from " + gameObject.name + " PlayAtStartup = " + m_PlayAtStartup + " Timer = " + m_Timer + " PauseDuration = " + m_PauseDuration);
			if (!enabled)
			{
				Debug.LogWarning(" - ignored because it is not enabled !");
			}
		}

		if (enabled)
		{
			// Bumping first ends any loop already running, so repeated Setup calls never stack two
			// applying loops.
			m_CoroutineID++;
			StartCoroutine(Coroutine());
		}
	}

	IEnumerator Coroutine()
	{
		int curCoroutineID = m_CoroutineID;

		if (m_Timer > 0.0f)
		{
			yield return new WaitForSeconds(m_Timer);
		}

		// FNC_StopCoroutine bumps the ID too, which ends the loop at its next check.
		while (curCoroutineID == m_CoroutineID)
		{
			if (enabled)
			{
				m_EventListHolder.Apply(true, m_Debug);
			}

			yield return new WaitForSeconds(m_PauseDuration);
		}
	}
}
