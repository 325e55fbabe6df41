/*
 * Component that only holds a public list of prefab GameObjects.
 */
using UnityEngine;
using System.Collections.Generic;

public class ExtraGOSet : MonoBehaviour
{
	public List< GameObject > m_PrefabList;
}
