/*
 * At start, shows the loaded scene's index minus two and its name.
 */
using UnityEngine;

public class ggDisplayCurrentLevel : MonoBehaviour {
	void Start () {
		guiText.text = "Level " + (Application.loadedLevel-2) + ": " + Application.loadedLevelName;
	}
}
