/*
 * Wakes the attached rigidbody every frame while m_KeepAwake is set; FNC_WakeUp and FNC_Sleep
 * switch that flag.
 */
using UnityEngine;

public class ggKeepRigidbodyAwake : MonoBehaviour
{
    public bool m_KeepAwake = false;

    void Update()
    {
        if (m_KeepAwake && rigidbody != null)
            rigidbody.WakeUp();
    }
    
    public void FNC_WakeUp()
    {
        m_KeepAwake = true;
    }
    
    public void FNC_Sleep()
    {
        m_KeepAwake = false;
    }
}
