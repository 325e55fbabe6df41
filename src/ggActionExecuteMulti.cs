/*
 * Applies one of four event list holders, picked by which FNC_Setup method is called, at once when
 * m_Timer is zero or after m_Timer seconds. Start does nothing, so nothing plays on its own. All
 * holders share one m_CoroutineID, so a new delayed Setup or FNC_StopCoroutine cancels any waiting
 * apply, whichever holder it was for.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("CyleTor/Actions/ExecuteMulti")]
public class ggActionExecuteMulti : ggActionBase {
	public ggEventListHolder	m_EventListHolder1;
	public ggEventListHolder	m_EventListHolder2;
	public ggEventListHolder	m_EventListHolder3;
	public float				m_Timer;
	private int					m_CoroutineID;

	void Start() {
	}

	//---------------------------------------------------------
	public void FNC_Setup() { Setup (); }
	public void FNC_Setup0() { Setup ( m_EventListHolder ); }
	public void FNC_Setup1() { Setup ( m_EventListHolder1); }
	public void FNC_Setup2() { Setup ( m_EventListHolder2 ); }
	public void FNC_Setup3() { Setup ( m_EventListHolder3 ); }

	public void FNC_StopCoroutine () {
		m_CoroutineID++;
	}


	//---------------------------------------------------------

	public override void Setup() {
		Setup ( m_EventListHolder );
	}

	public void Setup( ggEventListHolder ELH ) {
		// A null holder, such as an unassigned m_EventListHolder2, makes that call do nothing.
		if( ELH == null ) {
			return;
		}
		
		if( m_Debug ) {
			Debug.Log("ggActionStart.Setup from "+gameObject.name+" Timer = "+m_Timer);
			if( !enabled ) Debug.LogWarning(" - ignored because it is not enabled !");
		}

		// A zero timer applies at once and leaves waiting delayed applies alone.
		if( m_Timer == 0.0f ) {
			if( this.enabled ) {
				ELH.Apply( true, m_Debug );
			}
		}
		else {
			m_CoroutineID++;
			StartCoroutine( Coroutine( ELH ) );
		}
	}
	
	IEnumerator Coroutine (ggEventListHolder ELH ) {
		int curCoroutineID = m_CoroutineID;
		yield return new WaitForSeconds( m_Timer );
		if( curCoroutineID == m_CoroutineID ) {
			if( this.enabled ) {
				ELH.Apply( gameObject.transform, m_Debug );
			}
		}
	}
}
