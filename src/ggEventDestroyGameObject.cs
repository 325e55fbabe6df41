/*
 * Destroys the configured GameObject when the event applies and is enabled, then finishes the
 * event.
 */
using System;
using UnityEngine;

[System.Serializable]
[AddComponentMenu("")] // Hide in menu
public class ggEventDestroyGameObject : ggEventBase
{
   public GameObject GameObjectToDestroy;

   public ggEventDestroyGameObject()
   {
      m_Type = eType.DestroyGameObject;
   }

   bool IsValid()
   {
      return Enabled && GameObjectToDestroy != null;
   }


   public override void Apply( Vector3 a_Position, Quaternion a_Rotation, bool a_IgnorePosRot )
   {
      if (!IsValid())
         return;

      // Object.Destroy is deferred to the end of the current frame, so the object still exists
      // when Finish runs just below.
      UnityEngine.Object.Destroy( GameObjectToDestroy );

      Finish();
   }

   public override void OnDebug()
   {
      if( !IsValid() )
         return;

      base.OnDebug();
      Debug.Log("   - Destroy Game Object " + GameObjectToDestroy.name );
   }

}
