/*
 * Turns this upgrade's trigger into a coin attractor: each Coin-tagged collider entering it goes
 * to FollowTrain with m_CoinAnimDuration and is not collected here.
 */
using UnityEngine;

public class TrainUpgradeCoinVacuum : TrainUpgrade 
{
	GameLogic m_GameLogic;

	public float m_CoinAnimDuration = 1.0f;

	void Awake ()
	{
		m_GameLogic = (GameLogic)FindObjectOfType(typeof(GameLogic));
	}

	void OnTriggerEnter (Collider other)
    {
        if (other.tag == "Coin") 
        {           
			Collectable collectable = other.gameObject.GetComponent<Collectable>();
			if (collectable != null)
				collectable.FollowTrain (m_GameLogic, m_CoinAnimDuration);
        }
    }
}
