/*
 * In Awake, calls FNC_Init on every WorkerTestCase on this GameObject, then removes itself in
 * Start.
 */
using UnityEngine;

[AddComponentMenu("")]
public class ggMetaComponent__WorkerTestCase__Init : ggComponentBase {
    void Awake() {
        WorkerTestCase[] tcs = ((GameObject)gameObject).GetComponents<WorkerTestCase>();
        foreach(WorkerTestCase tc in tcs) {
            tc.FNC_Init();
        }
    }

    void Start() {
        DestroyImmediate(this);
    }
}
