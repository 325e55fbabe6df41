using UnityEngine;

/// <summary>
/// The component only holds a renderer reference and has no behaviour of its own.
/// </summary>
public class MapScreenFacebookProfile : MonoBehaviour {
	public Renderer m_Renderer = null;

	// Set by MapScreen when the avatar is placed: the spot of its level, how many friends are at
	// that level, and the level's icon.
	public Vector3 OriginalPosition { get; set; }
	public int FbFriendCount { get; set; }
	public MapScreenLevel MapScreenLevel { get; set; }

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
