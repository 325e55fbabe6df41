/*
 * Its Update body is empty, so attaching it changes nothing.
 */
using UnityEngine;

[AddComponentMenu("CyleTor/Components/Vibrate")]
public class ggComponentVibrate : ggComponentBase
{
	void Update()
	{
	}
}
