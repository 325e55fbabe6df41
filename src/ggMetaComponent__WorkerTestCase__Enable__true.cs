/*
 * In Start, enables the WorkerTestCase at index m_Params[0] (index 0 when there are no params),
 * then removes itself.
 */
using UnityEngine;

[AddComponentMenu("")]
public class ggMetaComponent__WorkerTestCase__Enable__true : ggComponentBase {
    void Start() {
        WorkerTestCase[] tcs = ((GameObject)gameObject).GetComponents<WorkerTestCase>();
        tcs[(int)(m_Params != null ? m_Params[0] : 0)].enabled = true;
        DestroyImmediate(this);
    }
}
