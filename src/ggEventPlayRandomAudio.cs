/*
 * Plays one of up to four clips through ggAudioManager, picked at random but never from the same
 * slot twice in a row. Empty slots fall back to AudioClip0, the only clip the event requires.
 */
using System;
using UnityEngine;

[System.Serializable]
[AddComponentMenu("")] // Hide in menu
public class ggEventPlayRandomAudio : ggEventBase
{
    public AudioClip AudioClip0;
    public AudioClip AudioClip1;
    public AudioClip AudioClip2;
    public AudioClip AudioClip3;
      public ggAudioManager.eAudioType AudioType = ggAudioManager.eAudioType.SoundFX;

      /// <summary>
      /// Registers as eType.PlayAudio, the same type value the single-clip event uses.
      /// </summary>
      public ggEventPlayRandomAudio()
      {
            m_Type = eType.PlayAudio;
      }

      bool IsValid()
      {
            return Enabled && AudioClip0 != null;
      }

      /// <summary>
      /// Holds the slot chosen by the previous Apply; it stays -1 until the first pick, so no first
      /// roll is remapped.
      /// </summary>
      int lastI = -1;
      public override void Apply( Vector3 a_Position, Quaternion a_Rotation, bool a_IgnorePosRot )
      {
         if( !IsValid() )
            return;

         if( ggAudioManager.Instance )
         {
            // Range(0, 1000) yields 0 to 999, and modulo 4 maps that to slot 0 to 3.
            int i = UnityEngine.Random.Range(0,1000) % 4;
            // A repeated roll is mirrored: if the last slot was 1 and 1 comes up again it becomes
            // 2, and a repeated 0 becomes 3.
            if(i == lastI) i = 3-lastI; //shift between 2 numbers, so that they are never the same
            AudioClip audio = null;
            if(i == 0) audio = AudioClip0;
            if(i == 1) audio = AudioClip1;
            if(i == 2) audio = AudioClip2;
            if(i == 3) audio = AudioClip3;
            lastI = i;

            if(audio == null)
               audio = AudioClip0;

            ggAudioManager.Instance.Play( audio, AudioType );
         }

         Finish();
      }

   public override void OnDebug()
   {
      if( !IsValid() )
         return;

      base.OnDebug();

      Debug.Log("   - Play Audio " + AudioClip0.name );
   }
}
