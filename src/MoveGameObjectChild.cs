using UnityEngine;

/// <summary>
/// A ggMoveGameObject driven by its parent's progress: the parent's pct, or 1 - pct when
/// inverted.
/// </summary>
[System.Serializable]
public class MoveGameObjectChild
{
	public ggMoveGameObject m_Child;
	public bool m_Inverted;
}
