using UnityEngine;

/// <summary>
/// Cloud spawner.
/// </summary>
public class CloudSpawner : MonoBehaviour {
	
	void Start () {
	}

	void Update ()
	{
	}
}
