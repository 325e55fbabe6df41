/*
 * Trigger at the track's end that reacts to tagged colliders: extra workers are bought with coins,
 * coins and wood are collected, and the secret-level marker speeds the train up and stops it
 * crashing. m_GameLogic is only set by SetGameLogic, so that call must come before any trigger
 * fires.
 */
using UnityEngine;

public class EndOfTrackCollider : MonoBehaviour
{
	GameLogic m_GameLogic;
	
	
	public void SetGameLogic( GameLogic gl )
	{
		m_GameLogic = gl;
	}
	
	
	void OnTriggerEnter ( Collider other )
	{
		if (other.tag == "ExtraWorker")
			CollectExtraWorker( other, m_GameLogic );
		else if (other.tag == "SecretCoin" || other.tag == "Wood")
		{
			Collectable c = other.gameObject.GetComponent<Collectable>();
			if (c != null)	// Just in case, make sure it's collectable!
			{
				c.Collect(m_GameLogic);
			}
		}
		else if (other.tag == "SecretLevelFound")
		{
			m_GameLogic.AccelerateTrain();
			m_GameLogic.TrainCanNotCrash();
		}
	}
	
	
	public static void CollectExtraWorker( Collider other, GameLogic gameLogic )
	{
		WorkerCollectable wc = other.gameObject.GetComponent<WorkerCollectable>();
		
		// The Worker is found among the children of the collider's parent, and the coins are spent
		// only after it is added.
		if (gameLogic.CanSpend(wc.m_CoinCost))
		{
			GameObject tcGO = other.transform.parent.gameObject;
			Worker w = tcGO.GetComponentInChildren<Worker>();
			gameLogic.AddExtraWorker( w, false );
			
			gameLogic.SpendCoin(wc.m_CoinCost);
			wc.Cleanup();
		}
		else
			gameLogic.BlinkCoinUI(3, 0.15f);
	}
	
}
