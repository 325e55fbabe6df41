/*
 * Applies m_EventListHolder, passing this object's transform, when any collider leaves the trigger
 * or FNC_Setup is called. With m_PlayOnce set, only the first apply that gets through happens;
 * calls blocked by a disabled component or a missing holder don't use it up.
 */
using UnityEngine;

[AddComponentMenu("CyleTor/Actions/Trigger Exit")]
public class ggActionTriggerExit : ggActionBase
{
	public bool m_PlayOnce = true;

	private bool m_CanPlay = true;

	void OnTriggerExit(Collider other)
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
			Debug.Log("ggActionTriggerExit.Setup from " + gameObject.name + " PlayOnce = " + m_PlayOnce);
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
			m_EventListHolder.Apply(gameObject.transform, m_Debug);

			if (m_PlayOnce)
			{
				m_CanPlay = false;
			}
		}
	}
}
