using UnityEngine;

public class TrainUpgradePauseTrain : TrainUpgrade 
{
	GameLogic m_GameLogic;

	void Awake ()
	{
		m_GameLogic = (GameLogic)FindObjectOfType(typeof(GameLogic));
	}

	void Start ()
	{
		// always pausing the train while this powerup is active
		m_GameLogic.SetRestartTrainWhenAddingPreviewedTrackPiece (false);
		m_GameLogic.PauseTrain (true);
	}

	void OnDestroy ()
	{
        // if the addition of a track piece doesn't want to restart the train
		m_GameLogic.SetRestartTrainWhenAddingPreviewedTrackPiece (true);

		// start the train
		m_GameLogic.PauseTrain (false);
	}
}
