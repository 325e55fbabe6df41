/*
 * Boosts the worker team's speed and build force while this object exists; OnDestroy passes the
 * reciprocals, so a 2 is undone by a 0.5.
 */
using UnityEngine;

public class TrainUpgradeBoostWorker : TrainUpgrade 
{
	GameLogic m_GameLogic;

	public float m_SpeedMultiplier = 1.0f;
	public float m_BuildForceMultiplier = 1.0f;

	void Awake ()
	{
		m_GameLogic = (GameLogic)FindObjectOfType(typeof(GameLogic));
	}

	void Start ()
	{	
		m_GameLogic.BoostWorkerTeam (m_SpeedMultiplier, m_BuildForceMultiplier);
	}
	
	void OnDestroy ()
	{
		m_GameLogic.BoostWorkerTeam (1.0f / m_SpeedMultiplier, 1.0f / m_BuildForceMultiplier);
	}
}
