/*
 * In Awake, calls FNC_PlayCoinCollectPartEffect on every Collectable on this GameObject, then
 * removes itself in Start.
 */
using UnityEngine;

[AddComponentMenu("")]
public class ggMetaComponent__Collectable__PlayCoinCollectPartEffect : ggComponentBase {
    void Awake() {
        Collectable[] tcs = ((GameObject)gameObject).GetComponents<Collectable>();
        foreach(Collectable tc in tcs) {
            tc.FNC_PlayCoinCollectPartEffect();
        }
    }

    void Start() {
        DestroyImmediate(this);
    }
}
