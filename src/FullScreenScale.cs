/*
 * On start, multiplies the x scale by the screen width-to-height ratio.
 */
using UnityEngine;

public class FullScreenScale : MonoBehaviour
{
	void Start()
	{	
		float ratio = (float)Screen.width / (float)Screen.height;
		
		Vector3 scale = transform.localScale;
		transform.localScale = new Vector3( scale.x * ratio, scale.y, scale.z );
		
	}
}
