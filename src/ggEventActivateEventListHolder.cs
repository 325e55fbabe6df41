/*
 * Event that enables a ggEventListHolder and, if m_CallEvent is set, applies it with the same
 * position and rotation. When the holder is missing or the event is disabled, nothing happens and
 * a play-once event stays usable.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("")]
public class ggEventActivateEventListHolder : ggEventBase
{
	public ggEventListHolder m_EventListHolder;
	public bool m_CallEvent;

	public ggEventActivateEventListHolder ()
	{
		m_Type = eType.ActivateEventListHolder;
	}

	private bool IsValid()
	{
		return Enabled && m_EventListHolder != null;
	}
	
	public override void Apply(Vector3 a_Position, Quaternion a_Rotation, bool a_IgnorePosRot)
	{
		if (IsValid())
		{
			m_EventListHolder.enabled = true;
			if (m_CallEvent)
			{
				m_EventListHolder.Apply(a_Position, a_Rotation, a_IgnorePosRot);
			}
			Finish();
		}
	}
	
	public override void OnDebug ()
	{
		if (IsValid())
		{
			base.OnDebug();
			UnityEngine.Debug.Log("   - Activate m_EventListHolder " + m_EventListHolder.name + "." + m_EventListHolder.UserName + " m_CallEvent=" + m_CallEvent);
		}
	}
}
