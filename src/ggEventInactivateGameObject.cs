/*
 * Deactivates a target GameObject by passing false to ggGameObject.SetActiveRecursivelyOK, then
 * finishes the event; it does nothing while disabled or without a target.
 */
using System;
using UnityEngine;

[System.Serializable]
[AddComponentMenu("")] // Hide in menu
public class ggEventInactivateGameObject : ggEventBase
{
   public GameObject GameObject;

   public ggEventInactivateGameObject()
   {
      m_Type = eType.InactivateGameObject;
   }

   bool IsValid()
   {
      // Only Enabled and a non-null target are checked; an object that is already inactive still
      // passes.
      return Enabled && GameObject != null;
   }

   public override void Apply( Vector3 a_Position, Quaternion a_Rotation, bool a_IgnorePosRot )
   {
      if (!IsValid())
         return;

      ggGameObject.SetActiveRecursivelyOK( GameObject, false );

      Finish();
   }

   public override void OnDebug()
   {
      if( !IsValid() )
         return;

      base.OnDebug();
      Debug.Log("   - Inactivate Game Object " + GameObject.name );
   }

}
