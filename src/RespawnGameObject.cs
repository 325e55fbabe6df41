/*
 * On Awake, replaces a target object with an instance of a prefab placed at the same position and
 * rotation under the same parent.
 */
using UnityEngine;

public class RespawnGameObject : MonoBehaviour
{
	public Transform m_TransformToDestroy;
	public GameObject m_PrefabToSpawn;
	
	void Awake()
	{
		GameObject go = (GameObject)Instantiate( m_PrefabToSpawn, m_TransformToDestroy.position, m_TransformToDestroy.rotation );		
		go.transform.parent = m_TransformToDestroy.transform.parent;
		// The target is removed within this Awake rather than at the end of the frame.
		DestroyImmediate(m_TransformToDestroy.gameObject);
	}
}
