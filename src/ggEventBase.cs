/*
 * Base for events: it holds shared settings, a type tag and an ID used to cancel delayed applies.
 * Subclasses override Apply and call Finish after a successful run, so a play-once event disables
 * itself. DelayApply waits the given seconds and applies only if the ID is unchanged.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ggEventBase : MonoBehaviour
{
	public enum eType
	{
		AttachComponent			= 0,
		DetachComponent			= 1,
		SendMessage				= 2,
		CallFunction			= 3,
		PlayAudio				= 4,
		PlayAnimation			= 5,
		StopAnimation			= 6,
		SpawnGameObject			= 7,
		DestroyGameObject		= 8,
		ActivateGameObject		= 9,
		InactivateGameObject	= 10,
		ToggleGameObject		= 11,
		AttachCondition			= 12,
		CallConditionalFunction	= 13,
		SetGameObjectTransform	= 14,
		RewindAnimation			= 15,
		SpawnGameObjectAt		= 16,
		ControlMoveGameObject	= 17,
		ControlMaterialGameObject = 18,
		ActivateEventListHolder	= 19,
		InactivateEventListHolder = 20,
		ControlRigidbody		= 21,
		ActivateScript	= 22,
		InactivateScript	= 23,
		SpawnRandomGameObjectAt	= 24,
		PlayRandomAudio		= 25,

		/// <summary>
		/// Unknown takes the next value, 26, and is the default of m_Type until a subclass
		/// constructor sets it.
		/// </summary>
		Unknown,
	}

	public bool		m_PlayOnce = false;
	public float	m_Delay = 0.0f;
	public bool		m_Debug = false;
	public bool		m_Hidden = false;

	public int m_ID = 0;
	/// <summary>
	/// Shared by every event, so IDs handed out by SetupID are unique across them.
	/// </summary>
	private static int s_ID = 0;

	public eType m_Type = eType.Unknown;
	public bool Enabled = true;

	public bool IsDebug
	{
		get { return m_Debug; }
	}
	
	public float Delay
	{
		get { return m_Delay; }
	}
	
	public virtual void Apply(Vector3 a_Position, Quaternion a_Rotation, bool a_IgnorePosRot)
	{
	}
	
	public virtual void ApplyDisable()
	{
	}

	protected void Finish()
	{
		if (m_PlayOnce == true)
		{
			Enabled = false;
		}
	}

	public void ClearID()
	{
		m_ID = 0;
	}
	
	/// <summary>
	/// Only renumbers an event that already has an ID unless forced, so a cleared ID of 0 stays 0.
	/// </summary>
	public void SetupID(bool a_Force)
	{
		if(m_ID != 0 || a_Force == true)
		{
			m_ID = ++s_ID;
		}
	}
	
	public IEnumerator DelayApply(Vector3 a_Position, Quaternion a_Rotation, bool a_IgnorePosRot, float a_Delay)
	{
		int curID = m_ID;
		
		yield return new WaitForSeconds(a_Delay);
		
		// A ClearID or SetupID during the wait changes m_ID and cancels this apply; for example,
		// ID 5 renumbered to 6 is skipped, but an ID that was already 0 and is cleared still
		// applies.
		if(curID == m_ID)
		{
			Apply(a_Position, a_Rotation, a_IgnorePosRot);
		}
	}

	public eType GetGenericEventType ()
	{
		return m_Type;
	}

	public virtual void OnDebug ()
	{
		UnityEngine.Debug.Log (" - kGenericEvent " + m_Type + " Enabled = " + Enabled + " Delay = " + m_Delay);
	}
}
