/*
 * Drives a ggMoveGameObject component on a target so event lists can start, pause, stop, resume,
 * rewind or scrub a move. The first Play must create that component and configure it from this
 * event's fields. Every other command needs the component to be present already and only forwards
 * to one of its methods. Finish is called after each command that reaches the component, but not
 * when a non-Play command finds none.
 */
using System;
using UnityEngine;

[System.Serializable]
[AddComponentMenu("")] // Hide in menu
public class ggEventControlMoveGameObject : ggEventBase
{
   /// <summary>
   /// Selects which ggMoveGameObject call Apply makes; Play is the only one allowed before the
   /// component exists.
   /// </summary>
   public eMoveType m_MoveType;
   public enum eMoveType
   {
      Play,
      Pause,
      Stop,
      Rewind,
      Resume,
      Restart,
      PausePlayOnly,
      PauseRewindOnly,
      SetFrame
   }

   public GameObject m_GameObjectToMove;
   public bool m_UseOffset;
   public Vector3 m_EndOffset;
   /// <summary>
   /// Used as the move's end only when m_UseOffset is false; with offsets, the end transform is
   /// passed as null.
   /// </summary>
   public Transform m_EndPosition;
   public ggEventListHolder m_OnAnimCompleteEventListHolder;

	public ggMoveGameObject.eInterpolationType m_InterpolationType;

   public bool m_Rotate;
   public Vector3 m_EndRotationOffset;

   public float m_Duration = 2;

   /// <summary>
   /// Read as a percentage: SetFrame passes m_Frame * 0.01, so the default 50 becomes 0.5.
   /// </summary>
   public float m_Frame = 50;
	
	
	
   public ggEventControlMoveGameObject()
   {
      m_Type = eType.ControlMoveGameObject;
   }

   bool IsValid()
   {
      return Enabled && m_GameObjectToMove != null;
   }

   public override void Apply( Vector3 a_Position, Quaternion a_Rotation, bool a_IgnorePosRot )
   {
      if (!IsValid())
         return;

      ggMoveGameObject script = m_GameObjectToMove.GetComponent<ggMoveGameObject>();
      if (script == null)
      {
         if (m_MoveType == eMoveType.Play)
         {
            script = m_GameObjectToMove.AddComponent<ggMoveGameObject>();
            script.Animate = true;
            script.m_Rotate = m_Rotate;
            script.m_Duration = m_Duration;
            script.SetInterpolationType(m_InterpolationType);
            // With m_UseOffset set, a null end transform leaves the offsets below to define the
            // target; both offsets are copied either way.
            script.EndTransform = m_UseOffset ? null : m_EndPosition;
				script.m_EndOffset = m_EndOffset;
				script.m_EndRotationOffset = m_EndRotationOffset;
            script.m_OnAnimCompleteEventListHolder = m_OnAnimCompleteEventListHolder;
            Finish();
            return;
         }
         else
         {
            // Any other command has nothing to act on, so this path returns without calling
            // Finish.
            Debug.LogError("You first need to play a MoveGameObject script on the GameObject " + m_GameObjectToMove.name );
            return;
         }
      }


      switch (m_MoveType)
      {
         case eMoveType.Play:
            script.m_Rotate = m_Rotate;
            // A component that is already present is re-initialised with this event's end,
            // duration, offsets, callback list and interpolation rather than replaced.
            script.InitPlay(m_UseOffset ? null : m_EndPosition, m_Duration, m_EndOffset, m_EndRotationOffset, m_OnAnimCompleteEventListHolder, m_InterpolationType );
            break;

         case eMoveType.Restart:
            script.FNC_Play();
            break;

         case eMoveType.Pause:
            script.FNC_Pause();
            break;          
          
         case eMoveType.PausePlayOnly:
            script.FNC_PausePlayOnly();
            break;

         case eMoveType.PauseRewindOnly:
            script.FNC_PauseRewindOnly();
            break;  

         case eMoveType.Stop:
            script.FNC_Stop();
            break;

         case eMoveType.Resume:
            script.FNC_Resume();
            break;

         case eMoveType.Rewind:

            // Set before either branch, so both the instant rewind and the timed rewind use this
            // event's interpolation.
            script.SetInterpolationType(m_InterpolationType);

            //do instant rewind if duration == 0
            if(m_Duration == 0)
            {
               // A zero duration rewinds at once; any other value rewinds over m_Duration.
               script.FNC_Rewind();
               break;

            }
            //otherwise Rewind over duration
            script.Rewind(m_Duration);
            break;

         case eMoveType.SetFrame:
            script.SetFrame(m_Frame * 0.01f);
            break;

      }
      Finish();
   }

   public override void OnDebug()
   {
      if (!IsValid())
         return;

      base.OnDebug();
      Debug.Log("   - Control Move Game Object " + m_GameObjectToMove.name + " m_MoveType = " + m_MoveType + " m_Duration = " + m_Duration);
      if (m_MoveType == eMoveType.Play)
      {
         if(m_UseOffset)
         {
            Debug.Log("   - m_EndOffset= " + m_EndOffset);
         }
         else
         {
            Debug.Log("   - m_EndPosition= " + m_EndPosition);
         }
      }

   }

}
