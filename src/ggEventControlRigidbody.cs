using System;
using UnityEngine;

/// <summary>
/// Action that overrides chosen Rigidbody settings and stores the old values so ApplyDisable can
/// put them back.
/// </summary>
[System.Serializable]
public class ggEventControlRigidbody : ggEventBase
{

    public Rigidbody m_Rigidbody;

    public bool m_OverrideMass;
    public float m_PrevMass;
    public float m_NewMass;

    public bool m_OverrideDrag;
    public float m_PrevDrag;
    public float m_NewDrag;

    public bool m_OverrideAngularDrag;
    public float m_PrevAngularDrag;
    public float m_NewAngularDrag;

    public bool m_OverrideUseGravity;
    public bool m_PrevUseGravity;
    public bool m_NewUseGravity;

    public bool m_OverrideIsKinematic;
    public bool m_PrevIsKinematic;
    public bool m_NewIsKinematic;

    public bool m_OverrideInterpolate;
    public RigidbodyInterpolation m_PrevInterpolate;
    public RigidbodyInterpolation m_NewInterpolate;

    public bool m_OverrideCollisionDetection;
    public CollisionDetectionMode m_PrevCollisionDetection;
    public CollisionDetectionMode m_NewCollisionDetection;

    public bool m_OverrideContraints;
    public RigidbodyConstraints m_PrevConstraints;
    public RigidbodyConstraints m_NewConstraints;

    public bool m_AddForce = false;
    public Vector3 m_Force = Vector3.zero;
    public ForceMode m_ForceMode;

    // Set while the previous values hold what an Apply overrode, until ApplyDisable puts them back.
    bool m_PrevStored;

    public ggEventControlRigidbody()
    {
        m_Type = eType.ControlRigidbody;
    }
		
	/// <summary>
	/// Writes back only the settings whose override flag is set, to the values they had before the
	/// overrides.
	/// </summary>
	void RestoreValues()
	{
		// Make sure the references are there
      if( m_Rigidbody == null )
			return;
		
		if(m_OverrideMass)
		{
			m_Rigidbody.mass = 	m_PrevMass;
		}
		
		if(m_OverrideDrag)
		{
			m_Rigidbody.drag = 	m_PrevDrag;
		}
		
		if(m_OverrideAngularDrag)
		{
			m_Rigidbody.angularDrag = 	m_PrevAngularDrag;
		}
		
		
		if(m_OverrideUseGravity)
		{
			m_Rigidbody.useGravity = 	m_PrevUseGravity;
		}
		
		if(m_OverrideIsKinematic)
		{
			m_Rigidbody.isKinematic = 	m_PrevIsKinematic;
		}		
		
		if(m_OverrideInterpolate)
		{
			m_Rigidbody.interpolation = 	m_PrevInterpolate;
		}
		
		if(m_OverrideCollisionDetection)
		{
			m_Rigidbody.collisionDetectionMode = 	m_PrevCollisionDetection;
		}
		
		if(m_OverrideContraints)
		{
			m_Rigidbody.constraints = 	m_PrevConstraints;
		}	
		
	}

    bool IsValid()
    {
        // An inactive body is skipped: nothing is captured, and a restore puts back only what an
        // earlier Apply captured.
        return Enabled && m_Rigidbody != null && m_Rigidbody.gameObject.activeSelf;
    }

    public override void Apply( Vector3 a_Position, Quaternion a_Rotation, bool a_IgnorePosRot )
    {
     
      if (!IsValid())
            return;

        // Each override saves the current value before writing the new one. A second Apply first
        // puts the saved values back, so the originals stay saved rather than the overrides.
        if (m_PrevStored)
            RestoreValues();
        m_PrevStored = true;

        if (m_OverrideMass)
        {
            m_PrevMass = m_Rigidbody.mass;
            m_Rigidbody.mass = m_NewMass;
        }

        if (m_OverrideDrag)
        {
            m_PrevDrag = m_Rigidbody.drag;
            m_Rigidbody.drag = m_NewDrag;
        }

        if (m_OverrideAngularDrag)
        {
            m_PrevAngularDrag = m_Rigidbody.angularDrag;
            m_Rigidbody.angularDrag = m_NewAngularDrag;
        }

        if (m_OverrideUseGravity)
        {
            m_PrevUseGravity = m_Rigidbody.useGravity;
            m_Rigidbody.useGravity = m_NewUseGravity;
        }

        if (m_OverrideIsKinematic)
        {
            m_PrevIsKinematic = m_Rigidbody.isKinematic;
            m_Rigidbody.isKinematic = m_NewIsKinematic;
        }

        if (m_OverrideInterpolate)
        {
            m_PrevInterpolate = m_Rigidbody.interpolation;
            m_Rigidbody.interpolation = m_NewInterpolate;
        }

        if (m_OverrideCollisionDetection)
        {
            m_PrevCollisionDetection = m_Rigidbody.collisionDetectionMode;
            m_Rigidbody.collisionDetectionMode = m_NewCollisionDetection;
        }


        // The force is added before the constraint change, so it still acts under the old
        // constraints.
        if( m_AddForce )
        {
            m_Rigidbody.AddForce( m_Force, m_ForceMode );
        }

        if (m_OverrideContraints)
        {
            m_PrevConstraints = m_Rigidbody.constraints;

            // FreezePositionZ is always added to the new constraints and persists in
            // m_NewConstraints after the first Apply.
            if( (m_NewConstraints & RigidbodyConstraints.FreezePositionZ) != RigidbodyConstraints.FreezePositionZ )
                m_NewConstraints |= RigidbodyConstraints.FreezePositionZ;   // Add at all times

            m_Rigidbody.constraints = m_NewConstraints;
        }

        Finish();
    }


	public override void ApplyDisable()
	{
		if (m_PrevStored)
			RestoreValues();
		m_PrevStored = false;
	}	
		
   public override void OnDebug()
   {
      if ( ! IsValid() )
         return;

      base.OnDebug();
      Debug.Log("   - Control Rigidbody " + m_Rigidbody.name );
   }
}
