/*
 * While a collision persists, the matching contact applies the event list at the nearest bounds
 * point, at most once per m_CoolDownTime seconds of game time. FNC_Setup applies it with no
 * position and no cooldown. With m_PlayOnce, plays stop after the first true result.
 */
using UnityEngine;

[AddComponentMenu("CyleTor/Actions/Collision Stay")]
public class ggActionCollisionStay : ggActionBase {
	public float		m_CoolDownTime;
	private float		m_LastOnTriggerStayTime;
	public GameObject 	m_CollidedGameObject;					// the other object in which we collide with
	public bool			m_PlayOnce = true;						// if plays once then cannot be played again!
	private bool		m_CanPlay = true;

	void OnCollisionStay (Collision other) {
		float time = Time.time;
		// The last time starts at 0, so nothing plays before m_CoolDownTime seconds of game time
		// have passed. For example, with a cooldown of 2 and a last play at 5.0, the next play is
		// allowed from 7.0.
		if( time >= m_LastOnTriggerStayTime + m_CoolDownTime ) {
			bool	goodCollidedObject = true;
			if(m_CollidedGameObject != null)
				goodCollidedObject = (other.gameObject==m_CollidedGameObject);
			
			if(goodCollidedObject) {
				Setup( collider.ClosestPointOnBounds (other.transform.position), Quaternion.identity, false );
				// The timestamp moves on even when Setup is blocked by m_CanPlay or a disabled
				// component, so the cooldown still restarts.
				m_LastOnTriggerStayTime = time;
			}
		}
	}
	
	public void FNC_Setup () {
		Setup( Vector3.zero, Quaternion.identity, true );
	}

	public void Setup ( Vector3 a_Position, Quaternion a_Rotation, bool a_IgnorePosRot) {
		if( m_Debug ) {
			Debug.Log("ggActionCollisionStay.Setup from "+gameObject.name + " PlayOnce = "+m_PlayOnce);
			if( !enabled ) Debug.LogWarning(" - ignored because it is not enabled !");
			if( !m_CanPlay ) Debug.LogWarning(" - ignored because it has already been played !");
		}
		if( this.enabled && m_CanPlay && m_EventListHolder != null ) {
			bool	res = m_EventListHolder.Apply( a_Position, a_Rotation, a_IgnorePosRot, m_Debug );
			if( res && m_PlayOnce )
				m_CanPlay = false;
		}
	}
}
