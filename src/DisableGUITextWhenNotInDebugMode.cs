using UnityEngine;

public class DisableGUITextWhenNotInDebugMode : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		// Visible only in debug mode.
		guiText.enabled = GameApplication.IsGameInDebugMode();
	}
	
}
