/*
 * Widens passenger colliders by m_Multiplier while this object exists: Start scales them up, and
 * OnDestroy applies the reciprocal, so 3 is undone by 1/3.
 */
using UnityEngine;

public class TrainUpgradeAttractPassenger : TrainUpgrade 
{
	GameLogic m_GameLogic;

	public float m_CoinAnimDuration = 1.0f;

	public float m_Multiplier = 3.0f;

	void Awake ()
	{
		m_GameLogic = (GameLogic)FindObjectOfType(typeof(GameLogic));
	}

	void Start ()
	{	
		m_GameLogic.MultiplyPassengerCollidersBy (m_Multiplier);
	}

	void OnDestroy ()
	{
		m_GameLogic.MultiplyPassengerCollidersBy (1.0f / m_Multiplier);
	}
}
