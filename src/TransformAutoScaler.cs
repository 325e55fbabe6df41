/*
 * Multiplies the local x position once by the screen aspect ratio over 1.5: at 2.0, x grows by
 * 4/3.
 */
using UnityEngine;

public class TransformAutoScaler : MonoBehaviour 
{
	void Start () 
	{
		float deviceAspectRatio = (float)Screen.width / (float)Screen.height;
		float nominalAspectRatioDeviation = 1.5f / deviceAspectRatio;

		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3(pos.x / nominalAspectRatioDeviation, pos.y, pos.z);
	}
}
