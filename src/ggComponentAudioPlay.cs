/*
 * Plays this object's AudioSource once, then removes only this component.
 */
using UnityEngine;

[AddComponentMenu("CyleTor/Components/Audio Play")]
public class ggComponentAudioPlay : ggComponentBase
{
	void Start()
	{
		audio.Play();
		Destroy(this);
	}
}
