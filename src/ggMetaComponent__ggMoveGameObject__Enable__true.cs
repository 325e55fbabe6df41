/*
 * In Start, enables the ggMoveGameObject at index m_Params[0] (index 0 when there are no params),
 * then removes itself.
 */
using UnityEngine;

[AddComponentMenu("")]
public class ggMetaComponent__ggMoveGameObject__Enable__true : ggComponentBase {
    void Start() {
        ggMoveGameObject[] tcs = ((GameObject)gameObject).GetComponents<ggMoveGameObject>();
        tcs[(int)(m_Params != null ? m_Params[0] : 0)].enabled = true;
        DestroyImmediate(this);
    }
}
