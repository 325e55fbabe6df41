/*
 * Holds a list of CollectableSet components, with room for four at first.
 */
using UnityEngine;
using System.Collections.Generic;

public class CollectableSetSet : MonoBehaviour {

	public List<CollectableSet> m_Set = new List<CollectableSet>(4);

}
