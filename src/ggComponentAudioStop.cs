/*
 * Stops this object's AudioSource once, then removes only this component.
 */
using UnityEngine;

[AddComponentMenu("CyleTor/Components/Audio Stop")]
public class ggComponentAudioStop : ggComponentBase
{
	void Start()
	{
		audio.Stop();
		Destroy(this);
	}
}
