using UnityEngine;

/// <summary>
/// The component only holds a renderer reference and has no behaviour of its own.
/// </summary>
public class MapScreenFacebookProfile : MonoBehaviour {
	public Renderer m_Renderer = null;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
