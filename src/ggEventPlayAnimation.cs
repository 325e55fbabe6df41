/*
 * Plays or crossfades an animation clip by name on a target's Animation component, then finishes
 * the event; the clip reference only supplies the name.
 */
using System;
using UnityEngine;

[System.Serializable]
[AddComponentMenu("")] // Hide in menu

public class ggEventPlayAnimation : ggEventBase
{
   public AnimationClip AnimationClip;
   public GameObject GameObject;
   public bool Blend;

   public ggEventPlayAnimation()
   {
      m_Type = eType.PlayAnimation;
   }

   bool IsValid()
   {
      return Enabled && AnimationClip != null && GameObject != null;
   }

   public override void Apply( Vector3 a_Position, Quaternion a_Rotation, bool a_IgnorePosRot )
   {
      if (!IsValid())
         return;

      // Without an Animation component nothing plays, and Finish is not called.
      if (GameObject.animation != null)
      {
         // Blend fades the named clip in alongside what is already playing; Play stops the other
         // clips in the same layer.
         if( Blend )
            GameObject.animation.Blend( AnimationClip.name );
         else
            GameObject.animation.Play( AnimationClip.name );

         Finish();
      }
   }

   public override void OnDebug()
   {
      if( !IsValid() )
         return;

      base.OnDebug();
      Debug.Log("   - Play Animation " + AnimationClip.name + " on " + GameObject.name + " Blend = " + Blend );
   }

}
