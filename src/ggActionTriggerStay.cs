/*
 * Applies m_EventListHolder while colliders stay in the trigger, at most once per m_CoolDownTime
 * seconds, and also on FNC_Setup. With m_PlayOnce set, only the first successful apply happens.
 */
using UnityEngine;

[AddComponentMenu("CyleTor/Actions/Trigger Stay")]
public class ggActionTriggerStay : ggActionBase
{
	public bool m_PlayOnce = true;
	public float m_CoolDownTime = 0.0f;

	private bool m_CanPlay = true;
	private float m_LastOnTriggerStayTime = 0.0f;

	void OnTriggerStay(Collider other)
	{
		float curTime = Time.time;
		// The stamp moves on even when Setup ignores the call; for example, with a cool-down of 2
		// and the last call at 10 s, the next try waits until 12 s.
		if (curTime >= m_LastOnTriggerStayTime + m_CoolDownTime)
		{
			Setup();
			m_LastOnTriggerStayTime = curTime;
		}
	}

	public void FNC_Setup()
	{
		Setup();
	}

	public override void Setup()
	{
		if (m_Debug)
		{
			Debug.Log("ggActionTriggerStay.Setup from " + gameObject.name + " PlayOnce = " + m_PlayOnce);
			if (!enabled)
			{
				Debug.LogWarning(" - ignored because it is not enabled !");
			}
			if (!m_CanPlay)
			{
				Debug.LogWarning(" - ignored because it has already been played !");
			}
		}

		if (enabled && m_CanPlay && m_EventListHolder != null)
		{
			m_EventListHolder.Apply(true, m_Debug);

			if (m_PlayOnce)
			{
				m_CanPlay = false;
			}
		}
	}
}
