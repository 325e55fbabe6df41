using UnityEngine;

/// <summary>
/// Base of the train and worker upgrades. Execute attaches the instance to its owner; the owner
/// destroys it after m_Duration seconds, or at once when it has no duration and no usage left.
/// </summary>
public class Upgrade : MonoBehaviour
{
	public int m_UsageCount;
	public float m_Duration;
	public int m_CoinCost;

	/// <summary>
	/// Parents this upgrade to t at the given local offset, so it follows its owner.
	/// </summary>
	public void Execute(Transform t, Vector3 localOffset)
	{
		transform.parent = t;
		transform.localPosition = localOffset;
	}
}
