/*
 * Picks one holder from m_EventListHolderList at Start and, unless m_PlayAtStartup is off, applies
 * it after m_Timer seconds. Each completed apply picks a new holder for the next time. Setup
 * always goes through a coroutine stamped with m_CoroutineID, so a later Setup or
 * FNC_StopCoroutine cancels it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("CyleTor/Actions/Random")]
public class ggActionRandom : ggActionBase {
	public float							m_Timer;
	public List<ggEventListHolder>			m_EventListHolderList;
	private	int								m_CoroutineID;
	public bool								m_PlayAtStartup = true;
	private int								m_LastRandomEventPlayed = -1;
	
	void Start() {
		if( m_EventListHolderList.Count == 0 ) {
			return;
		}

		FindRandomEvent ();

		if( !m_PlayAtStartup ) {
			return;
		}

		Setup ();
	}

	void FindRandomEvent () {
		int randomId = Random.Range( 0, m_EventListHolderList.Count );
		if(m_EventListHolderList.Count > 1) {
			// With two or more holders, the draw repeats until it differs from the last index, so
			// the same index is never chosen twice in a row. With one holder, that holder repeats.
			while(randomId == m_LastRandomEventPlayed) {
				randomId = Random.Range( 0, m_EventListHolderList.Count );
			}
		}
		
		m_EventListHolder = m_EventListHolderList[randomId];
		m_LastRandomEventPlayed = randomId;
	}

	//---------------------------------------------------------

	public void FNC_Setup() {
		Setup();
	}

	public void FNC_StopCoroutine () {
		m_CoroutineID++;
	}

	//---------------------------------------------------------

	public override void Setup() {
		if( m_EventListHolder == null ) {
			return;
		}
		
		m_CoroutineID++;
		StartCoroutine( Coroutine() );
	}
	
	IEnumerator Coroutine () {
		int curCoroutineID = m_CoroutineID;
		if( m_Timer > 0.0f ) {
			yield return new WaitForSeconds( m_Timer );
		}
		if( curCoroutineID == m_CoroutineID ) {
			if( this.enabled ) {
				m_EventListHolder.Apply( true );
				FindRandomEvent ();
			}
		}
	}
}
