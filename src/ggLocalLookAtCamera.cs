/*
 * Keeps this object at a set distance and orbit angle around a target and aims it at the target,
 * like ggLookAtCamera. It also turns the orbit by the target's own rotation, so the camera follows
 * the target's orientation. Compute runs every frame unless m_ComputeInUpdate is off, in which
 * case something else must call it. ExecuteInEditMode makes it update in the editor too.
 */
using UnityEngine;

[ExecuteInEditMode] 
public class ggLocalLookAtCamera : MonoBehaviour
{
    public Transform m_TargetTransform;
    
    public bool m_LockX;
    public bool m_LockY;
    public bool m_LockZ;
    
    public Vector3 m_TargetOffset = Vector3.zero;

    public float m_CurrentDistanceFromTarget = 5.0f;
    public Vector2 m_CurrentRotationAngles = Vector2.zero;

    public float m_Lerp = 0.75f;

    public bool m_ComputeInUpdate = true;

    public bool m_DrawGizmos = true;
    public float m_GizmosSize = 10.0f;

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
        
        // Builds the orbit direction: forward is pitched about x by angles.y, then yawed about y
        // by angles.x, before the target's rotation is applied.
        lPosVector = Quaternion.AngleAxis(m_CurrentRotationAngles.y, Vector3.right) * lPosVector;
        lPosVector = Quaternion.AngleAxis(m_CurrentRotationAngles.x, Vector3.up) * lPosVector;
        
        Vector3 lEulerAngles = m_TargetTransform.eulerAngles;
        
        Debug.Log(lEulerAngles);
        
        // Zeroes each locked axis of the target's rotation before it is applied, but leaves an
        // angle of exactly 180 in place.
        if (m_LockX && lEulerAngles.x != 180.0f)
            lEulerAngles.x = 0.0f;
        if (m_LockY && lEulerAngles.y != 180.0f)
            lEulerAngles.y = 0.0f;
        if (m_LockZ && lEulerAngles.z != 180.0f)
            lEulerAngles.z = 0.0f;
        
        Quaternion lTargetRot = Quaternion.Euler(lEulerAngles);
        
        Matrix4x4 rotM = Matrix4x4.TRS(Vector3.zero, lTargetRot, Vector3.one);

        lPosVector = rotM *  lPosVector;
        
        Vector3 lNewPos = (lTargetPos - (m_CurrentDistanceFromTarget * lPosVector));
        
        ggTransform.SetPosition(transform, lNewPos);

        Quaternion lRot = new Quaternion(0.0f, 0.0f, 0.0f, 0.0f);
        // With Y locked, world up keeps the camera level; otherwise the camera rolls with the
        // target's up.
        lRot.SetLookRotation((lTargetPos - lNewPos).normalized, m_LockY ? Vector3.up : m_TargetTransform.up); // Normalized just in case
        transform.rotation = lRot;

        // If the camera's right axis points against the target's, the camera is turned about its
        // own forward axis by ggMath.PI.
        float lDotProduct = Vector3.Dot(transform.right, m_TargetTransform.right);
        
        if (lDotProduct < 0.0f)
        {
            transform.RotateAroundLocal(Vector3.forward, ggMath.PI);
        }
    }

    void OnDrawGizmos()
    {
        if (!m_DrawGizmos)
        {
            return;
        }
        
        ggTransform.Draw(transform, m_GizmosSize);
        
         if (m_TargetTransform != null)
         {
            ggTransform.Draw(m_TargetTransform, m_GizmosSize);    
         }
    }
}
