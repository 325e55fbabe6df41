/*
 * When this object is destroyed, each GameObject listed in m_Others is destroyed along with it.
 */
using UnityEngine;
using System.Collections.Generic;

public class OnDestroyKillOthers : MonoBehaviour {
    public List<GameObject> m_Others = null;

    void OnDestroy() {
        foreach(GameObject go in m_Others) {
            Destroy(go);
        }
    }
}
