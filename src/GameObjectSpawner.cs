/*
 * Creates one instance of m_Prefab at m_Where's position and rotation under m_Where's parent on
 * Start.
 */
using UnityEngine;

public class GameObjectSpawner : MonoBehaviour 
{
	public GameObject m_Prefab;
	public Transform m_Where;

	// Use this for initialization
	void Start () {
		GameObject goInstance = (GameObject)GameObject.Instantiate(m_Prefab, m_Where.position, m_Where.rotation);
		goInstance.transform.parent = m_Where.parent;
		// Only this component is removed, so the spawn happens once while the GameObject stays.
		GameObject.Destroy(this);
	}
}
