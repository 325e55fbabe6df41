/*
 * Replaces the per-passenger coin multiplier with m_CoinCollectedPerPassengerMultiplier while this
 * object lives. The previous value is saved in Start and put back in OnDestroy, so the effect ends
 * when the object is destroyed.
 */
using UnityEngine;

public class TrainUpgradeCoinPerPassengerDoubler : TrainUpgrade 
{
	GameLogic m_GameLogic;
	int m_OldCoinCollectedPerPassengerMultiplier;
	public int m_CoinCollectedPerPassengerMultiplier = 2;

	void Awake ()
	{
		m_GameLogic = (GameLogic)FindObjectOfType(typeof(GameLogic));
	}

	void Start ()
	{
		m_OldCoinCollectedPerPassengerMultiplier = m_GameLogic.CoinCollectedPerPassengerMultiplier;
		m_GameLogic.CoinCollectedPerPassengerMultiplier = m_CoinCollectedPerPassengerMultiplier;		
	}

	void OnDestroy ()
	{
		m_GameLogic.CoinCollectedPerPassengerMultiplier = m_OldCoinCollectedPerPassengerMultiplier;
	}
}
