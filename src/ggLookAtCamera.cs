/*
 * Places this object on an orbit around the target and points it at the target, every frame or
 * only when Compute is called if m_ComputeInUpdate is off.
 */
using UnityEngine;

[ExecuteInEditMode] 
public class ggLookAtCamera : MonoBehaviour
{
    public Transform m_TargetTransform;
    public Vector3 m_TargetOffset = Vector3.zero;
    public float m_CurrentDistanceFromTarget = 5.0f;
    public Vector2 m_CurrentRotationAngles = Vector2.zero;
    
    public bool m_ComputeInUpdate = true;

    void Start()
    {

    }
    
    void Update()
    {
        if (!m_ComputeInUpdate)
        {
            return;
        }
        
        Compute();
    }
    
    public void Compute()
    {
        if (m_TargetTransform == null)
        {
            return;
        }
        
        Vector3 lTargetPos = m_TargetTransform.position + m_TargetOffset;
        
        Vector3 lPosVector = Vector3.forward;
        
        lPosVector = Quaternion.AngleAxis(m_CurrentRotationAngles.y, Vector3.right) * lPosVector;
        lPosVector = Quaternion.AngleAxis(m_CurrentRotationAngles.x, Vector3.up) * lPosVector;
        
        // Forward is pitched by angles.y, then yawed by angles.x, and the camera sits that far
        // behind the target. With zero angles and distance 5, it lands 5 units along -z from the
        // target.
        transform.position = lTargetPos - (m_CurrentDistanceFromTarget * lPosVector);
        
        transform.LookAt(lTargetPos);
    }
}
