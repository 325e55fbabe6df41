/*
 * When a collision begins with any object, or only with m_CollidedGameObject if that is set, Setup
 * applies the event list at a point on this collider's bounds. FNC_Setup applies it with no
 * position or rotation. With m_PlayOnce, the first true result from Apply blocks every later call.
 */
using UnityEngine;

[AddComponentMenu("CyleTor/Actions/Collision Enter")]
public class ggActionCollisionEnter : ggActionBase {
	public GameObject 	m_CollidedGameObject;					// the other object in which we collide with
	public bool			m_PlayOnce = true;						// if plays once then cannot be played again!
	private bool		m_CanPlay = true;

	void OnCollisionEnter (Collision other) {
		bool	goodCollidedObject = true;
		if(m_CollidedGameObject != null)
			goodCollidedObject = (other.gameObject==m_CollidedGameObject);
		
		if(goodCollidedObject) {
			// The position passed is the point on this collider's bounds nearest the other
			// object's origin.
			Setup( collider.ClosestPointOnBounds (other.transform.position), Quaternion.identity, false );
		}
	}
	
	public void FNC_Setup () {
		Setup( Vector3.zero, Quaternion.identity, true );
	}

	public void Setup ( Vector3 a_Position, Quaternion a_Rotation, bool a_IgnorePosRot) {
		if( m_Debug ) {
			Debug.Log("ggActionCollisionEnter.Setup from "+gameObject.name + " PlayOnce = "+m_PlayOnce);
			if( !enabled ) Debug.LogWarning(" - ignored because it is not enabled !");
			if( !m_CanPlay ) Debug.LogWarning(" - ignored because it has already been played !");
		}
		if( this.enabled && m_CanPlay && m_EventListHolder != null ) {
			bool	res = m_EventListHolder.Apply( a_Position, a_Rotation, a_IgnorePosRot, m_Debug );
			// Only a true result from Apply uses up the single play, so a call returning false
			// leaves the action playable.
			if( res && m_PlayOnce )
				m_CanPlay = false;
		}
	}
}
