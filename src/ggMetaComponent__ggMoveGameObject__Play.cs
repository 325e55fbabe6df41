/*
 * In Awake, calls FNC_Play on every ggMoveGameObject on this GameObject, then removes itself in
 * Start.
 */
using UnityEngine;

[AddComponentMenu("")]
public class ggMetaComponent__ggMoveGameObject__Play : ggComponentBase {
    void Awake() {
        ggMoveGameObject[] tcs = ((GameObject)gameObject).GetComponents<ggMoveGameObject>();
        foreach(ggMoveGameObject tc in tcs) {
            tc.FNC_Play();
        }
    }

    void Start() {
        DestroyImmediate(this);
    }
}
