/*
 * Applies the event list at once or after a delay, either at startup unless m_PlayAtStartup is
 * off, or when FNC_Setup is called. Each delayed apply runs in a coroutine stamped with
 * m_CoroutineID, and bumping the ID cancels any that are still waiting.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("CyleTor/Actions/Execute")]
public class ggActionExecute : ggActionBase {
	public bool		m_RandomTimer;
	public float	m_Timer;
	private int		m_CoroutineID;
	public bool		m_PlayAtStartup = true;

	void Start() {
		if( !m_PlayAtStartup) {
			return;
		}

		Setup();
	}

	//---------------------------------------------------------

	public void FNC_Setup() {
		Setup();
	}

	/// <summary>
	/// Pending coroutines keep the ID they started with, so bumping it cancels them.
	/// </summary>
	public void FNC_StopCoroutine () {
		m_CoroutineID++;
	}

	//---------------------------------------------------------

	public override void Setup() {
		if( m_EventListHolder == null ) {
			return;
		}
		
		float timer = m_Timer;
		if( m_RandomTimer ) {
			// Seeding from the hash of this object's full path makes the random delay repeat for
			// that object. It also reseeds Random for every other caller.
			Random.seed = ggGameObject.GetFullPath( gameObject ).GetHashCode();
			timer = Random.Range( 0.0f, m_Timer );
		}
		
		if( m_Debug ) {
			Debug.Log("ggActionStart.Setup from "+gameObject.name+" PlayAtStartup = "+m_PlayAtStartup+" Timer = "+timer);
			if( !enabled ) Debug.LogWarning(" - ignored because it is not enabled !");
		}

		// A zero timer applies at once without bumping m_CoroutineID, so delayed applies that are
		// already waiting still fire.
		if( timer == 0.0f ) {
			if( this.enabled ) {
				m_EventListHolder.Apply( true, m_Debug );
			}
		}
		else {
			m_CoroutineID++;
			StartCoroutine( Coroutine( timer ) );
		}
	}
	
	IEnumerator Coroutine ( float a_Timer ) {
		int curCoroutineID = m_CoroutineID;
		yield return new WaitForSeconds( a_Timer );
		if( curCoroutineID == m_CoroutineID ) {
			if( this.enabled ) {
				m_EventListHolder.Apply( gameObject.transform, m_Debug );
			}
		}
	}
}
