/*
 * In Awake, calls FNC_Apply on every ggEventListHolder on this GameObject, then removes itself in
 * Start.
 */
using UnityEngine;

[AddComponentMenu("")]
public class ggMetaComponent__ggEventListHolder__Apply : ggComponentBase {
    void Awake() {
        ggEventListHolder[] tcs = ((GameObject)gameObject).GetComponents<ggEventListHolder>();
        foreach(ggEventListHolder tc in tcs) {
            tc.FNC_Apply();
        }
    }

    void Start() {
        DestroyImmediate(this);
    }
}
