/*
 * Applies m_EventListHolder when any collider enters this object's trigger or when FNC_Setup is
 * called. With m_PlayOnce set, the first successful apply clears m_CanPlay and later calls are
 * ignored.
 */
using UnityEngine;

[AddComponentMenu("CyleTor/Actions/Trigger Enter")]
public class ggActionTriggerEnter : ggActionBase
{
	public bool m_PlayOnce = true;

	private bool m_CanPlay = true;

	void OnTriggerEnter(Collider other)
	{
		Setup();
	}

	public void FNC_Setup()
	{
		Setup();
	}

	public override void Setup()
	{
		if (m_Debug)
		{
			Debug.Log("ggActionTriggerEnter.Setup from " + gameObject.name + " PlayOnce = " + m_PlayOnce);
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
