using UnityEngine;

public class TrainUpgradeDisplayInvalidTrackInRed : TrainUpgrade 
{
	GameLogic m_GameLogic;

	int m_OldCoinCollectedPerPassengerMultiplier;

	void Awake ()
	{
		m_GameLogic = (GameLogic)FindObjectOfType(typeof(GameLogic));
	}

	void Start ()
	{
        // OnDestroy turns the setting back off when this object is destroyed.
        m_GameLogic.ShowInvalidTrackInRed = true;
	}

	void OnDestroy ()
	{
		m_GameLogic.ShowInvalidTrackInRed = false;
	}
}
