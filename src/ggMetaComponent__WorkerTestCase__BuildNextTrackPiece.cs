/*
 * In Awake, calls FNC_BuildNextTrackPiece on every WorkerTestCase on this GameObject, then removes
 * itself in Start.
 */
using UnityEngine;

[AddComponentMenu("")]
public class ggMetaComponent__WorkerTestCase__BuildNextTrackPiece : ggComponentBase {
    void Awake() {
        WorkerTestCase[] tcs = ((GameObject)gameObject).GetComponents<WorkerTestCase>();
        foreach(WorkerTestCase tc in tcs) {
            tc.FNC_BuildNextTrackPiece();
        }
    }

    void Start() {
        DestroyImmediate(this);
    }
}
