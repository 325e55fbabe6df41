/*
 * Swaps every switchable bridge and RotTrack once when it starts, and nothing here swaps them
 * back.
 */
using UnityEngine;

public class TrainUpgradeSwapBridgesAndRotTracks : TrainUpgrade 
{
	GameLogic m_GameLogic;

	void Awake ()
	{
		m_GameLogic = (GameLogic)FindObjectOfType(typeof(GameLogic));
	}

	void Start ()
	{
		m_GameLogic.SwapAllSwitchableBridges ();
		m_GameLogic.SwapAllSwitchableRotTracks ();
	}
}
