/*
 * Divides the object's x scale by the screen's width-to-height ratio once at start; at 1920x1080,
 * x shrinks to about 0.56 of its size.
 */
using UnityEngine;

public class MapScreenDecal : MonoBehaviour {

	// Use this for initialization
	void Start () {
	    float aspectRatio = (float)Screen.width / (float)Screen.height;
	    
	    Vector3 s = transform.localScale;
	    transform.localScale = new Vector3(s.x / aspectRatio, s.y, s.z);
	}

}
