/*
 * Rewinds the clip of the given name on a target's Animation component, setting its time back to
 * the start, then finishes the event.
 */
using System;
using UnityEngine;

[System.Serializable]
[AddComponentMenu("")] // Hide in menu
public class ggEventRewindAnimation : ggEventBase
{
   public AnimationClip AnimationClip;
   public GameObject GameObject;

   public ggEventRewindAnimation()
   {
      m_Type = eType.RewindAnimation;
   }

   bool IsValid()
   {
      return Enabled && AnimationClip != null && GameObject != null;
   }

   public override void Apply( Vector3 a_Position, Quaternion a_Rotation, bool a_IgnorePosRot )
   {
      if (!IsValid())
         return;

      // With no Animation component there is no rewind and no Finish call.
      if (GameObject.animation != null)
      {
         GameObject.animation.Rewind( AnimationClip.name );

         Finish();
      }
   }

   public override void OnDebug()
   {
      if ( ! IsValid() )
         return;

      base.OnDebug();
      Debug.Log("   - Rewind Animation " + AnimationClip.name + " on " + GameObject.name );
   }

}
