using UnityEngine;

/// <summary>
/// Events applied when a ggMoveGameObject passes m_KeyFrame (in percent of the animation), in
/// the directions allowed by m_Condition.
/// </summary>
[System.Serializable]
public class AnimTimeStepBasedEvent
{
	public enum eCondition
	{
		DuringRewindOrPlay,
		DuringRewindOnly,
		DuringPlayOnly
	}

	public float m_KeyFrame;
	public eCondition m_Condition = eCondition.DuringRewindOrPlay;
	public ggEventListHolder EventList;
}
