/*
 * Plays one clip through the shared ggAudioManager at the position handed to Apply, using the
 * chosen audio type, then finishes the event.
 */
using System;
using UnityEngine;

[System.Serializable]
[AddComponentMenu("")] // Hide in menu
public class ggEventPlayAudio : ggEventBase
{
   public AudioClip AudioClip;
   public ggAudioManager.eAudioType AudioType = ggAudioManager.eAudioType.SoundFX;

   public ggEventPlayAudio()
   {
      m_Type = eType.PlayAudio;
   }

   bool IsValid()
   {
      return Enabled && AudioClip != null;
   }

   public override void Apply( Vector3 a_Position, Quaternion a_Rotation, bool a_IgnorePosRot )
   {
      if( !IsValid() )
         return;

      Vector3 Pos = a_Position;
      // With no manager instance the clip is skipped silently, but Finish still runs.
      if( ggAudioManager.Instance )
      {
         ggAudioManager.Instance.Play( AudioClip, Pos, AudioType );
      }

      Finish();
   }

   public override void OnDebug()
   {
      if( !IsValid() )
         return;

      base.OnDebug();

      Debug.Log("   - Play Audio " + AudioClip.name );
   }

}
