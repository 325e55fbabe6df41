/*
 * In Awake, calls FNC_BuildNext2TrackPiece on every WorkerTestCase on this GameObject, then
 * removes itself in Start.
 */
using UnityEngine;

[AddComponentMenu("")]
public class ggMetaComponent__WorkerTestCase__BuildNext2TrackPiece : ggComponentBase {
    void Awake() {
        WorkerTestCase[] tcs = ((GameObject)gameObject).GetComponents<WorkerTestCase>();
        foreach(WorkerTestCase tc in tcs) {
            tc.FNC_BuildNext2TrackPiece();
        }
    }

    void Start() {
        DestroyImmediate(this);
    }
}
