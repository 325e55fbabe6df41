using UnityEngine;

/// <summary>
/// Treasure reward panel of the end screen. EndOfGameUI fills the texts and the icon itself, so
/// this only holds the references.
/// </summary>
public class TreasureEndGameUI : MonoBehaviour
{
	public GUIText		m_RewardText;
	public GUITexture	m_RewardIcon;
	public GUITexture	m_TreasureIcon;		// hidden on puzzle levels
	public GUIText		m_CongratsText;
}
