using UnityEngine;

/// <summary>
/// Base of the popups. It has no messages of its own, so subclasses define Awake, Start and
/// Update freely.
/// </summary>
public class Popup : MonoBehaviour
{
	// The layer the UI camera shows 3d objects on.
	public const int UI_LAYER = 11;

	/// <summary>
	/// Puts the popup and all its children on the UI layer.
	/// </summary>
	protected void FixLayer()
	{
		ggUtils.SetLayer(gameObject, UI_LAYER, true);
	}
}
