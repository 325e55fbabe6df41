/*
 * Sets GameLogic's coin multiplier to 2 while this object lives. Start saves the previous value
 * and OnDestroy restores it, and both do nothing when Awake found no GameLogic.
 */
using UnityEngine;

public class TrainUpgradeCoinDoubler : TrainUpgrade 
{
	GameLogic m_GameLogic;
	int m_OldCoinCollectedMultiplier;

	void Awake ()
	{
		m_GameLogic = (GameLogic)FindObjectOfType(typeof(GameLogic));
	}

	void Start ()
	{
        if (m_GameLogic == null)
			return;

		m_OldCoinCollectedMultiplier = m_GameLogic.CoinCollectedMultiplier;
		m_GameLogic.CoinCollectedMultiplier = 2;
	}

	void OnDestroy ()
	{
        if (m_GameLogic == null)
            return;

        m_GameLogic.CoinCollectedMultiplier = m_OldCoinCollectedMultiplier;
	}
}
