/*
 * Pauses this object's AudioSource once, then removes only this component.
 */
using UnityEngine;

[AddComponentMenu("CyleTor/Components/Audio Pause")]
public class ggComponentAudioPause : ggComponentBase
{
	void Start()
	{
		audio.Pause();
		Destroy(this);
	}
}
