/*
 * Holds inspector references and a layer number for an end-game special-passenger display; it has
 * no behaviour.
 */
using UnityEngine;

public class EndGameUIShowSpecialPassenger : MonoBehaviour
{

	public GUIText	m_RewardText;
	public Renderer	m_QuadRenderer;
	public Transform				m_SpecialPassengerTransform;
	public GUIText					m_SpecialPassengerDesc;
	public int						m_LayerForPassenger;
	public GUIText	m_BottomText;
}
