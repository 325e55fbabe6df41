/*
 * In Awake, calls FNC_ScaleThenToggleInvertMode on every TransformScaler on this GameObject, then
 * removes itself in Start.
 */
using UnityEngine;

[AddComponentMenu("")]
public class ggMetaComponent__TransformScaler__ScaleThenToggleInvertMode : ggComponentBase {
    void Awake() {
        TransformScaler[] tcs = ((GameObject)gameObject).GetComponents<TransformScaler>();
        foreach(TransformScaler tc in tcs) {
            tc.FNC_ScaleThenToggleInvertMode();
        }
    }

    void Start() {
        DestroyImmediate(this);
    }
}
