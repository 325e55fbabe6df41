/*
 * Turns off a ggEventListHolder by clearing its enabled flag, then finishes the event.
 */
using System;
using UnityEngine;

[System.Serializable]
[AddComponentMenu("")] // Hide in menu
public class ggEventInactivateEventListHolder : ggEventBase
{
   public ggEventListHolder EventListHolder;

   public ggEventInactivateEventListHolder()
   {
      m_Type = eType.InactivateEventListHolder;
   }

   bool IsValid()
   {
      return Enabled && EventListHolder != null;
   }

   public override void Apply( Vector3 a_Position, Quaternion a_Rotation, bool a_IgnorePosRot )
   {
      if (!IsValid())
         return;

      // A disabled holder ignores its guarded Apply calls, and if it was active Unity runs its
      // OnDisable, which passes ApplyDisable to each of its events.
      EventListHolder.enabled = false;

      Finish();
   }

   public override void OnDebug()
   {
      if( !IsValid() )
         return;
      base.OnDebug();
      Debug.Log("   - Inactivate EventListHolder " + EventListHolder.name + "." + EventListHolder.UserName );
   }

}
