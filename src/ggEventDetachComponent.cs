/*
 * Removes a named component from the target GameObject when the event applies, then finishes. A
 * missing component is not an error, and Finish still runs.
 */
using System;
using UnityEngine;

[System.Serializable]
[AddComponentMenu("")] // Hide in menu
public class ggEventDetachComponent : ggEventBase
{
   public string ComponentScriptName;
   public GameObject GameObject;

   public ggEventDetachComponent()
   {
      m_Type = eType.DetachComponent;
   }

   bool IsValid()
   {
      // Only a null name is rejected here; an empty name passes.
      return Enabled && ComponentScriptName != null && GameObject != null;
   }

   public override void Apply( Vector3 a_Position, Quaternion a_Rotation, bool a_IgnorePosRot )
   {
      if (!IsValid())
         return;

      // A component of that name that is not a ggComponentBase casts to null and is left in place.
      ggComponentBase s  = GameObject.GetComponent( ComponentScriptName ) as ggComponentBase;
      if( s != null)
      {
         UnityEngine.Object.Destroy( s );
      }

      Finish();
   }

   public override void OnDebug()
   {
      if( !IsValid() )
         return;

      base.OnDebug();
      Debug.Log("   - Detach Script " + ComponentScriptName + " on " + GameObject.name );
   }

}
