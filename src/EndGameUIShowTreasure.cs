/*
 * Holds reward text and quad references and reports a set total animation duration.
 */
using UnityEngine;

public class EndGameUIShowTreasure : MonoBehaviour
{
	public GUIText	m_RewardText;
	public Renderer	m_QuadRenderer;

	public float	m_TotalAnimDurations = 2f;

	public float GetTotalAnimDuration()
	{
		return m_TotalAnimDurations;
	}
}
