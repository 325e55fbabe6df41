/*
 * Opens or closes a bridge track by playing or rewinding every ggMoveGameObject under it. Its
 * TrackPiece then changes its connectable state once the longest animation ends. Switching is
 * refused while the TrackPiece is connected, and is skipped while a train uses it. An optional
 * startup switch waits a quarter second, then switches using the first GameLogic found.
 */
using System;
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Switchable bridge track
/// </summary>
public class SwitchableBridgeTrack : MonoBehaviour
{
   public bool m_SwitchAtStartup;
   public ggEventListHolder m_EventsToPlayWhenBridgeOpen;
   public ggEventListHolder m_EventsToPlayWhenBridgeClose;

   private void Start()
   {
      if (m_SwitchAtStartup)
      {
         StartCoroutine(AutoSwitch());
      }
   }


   IEnumerator AutoSwitch()
   {
      yield return new WaitForSeconds(0.25f);
      GameLogic gl = (GameLogic)FindObjectOfType(typeof(GameLogic));

      Switch(gl, true);
     yield break;
   }

   /// <summary>
   /// Returns false only when CanBeSwitched fails; a TrackPiece in use by a train still yields true
   /// with nothing moved.
   /// </summary>
   public bool Switch(GameLogic gl, bool playSoundsEvents)
   {
      if (!CanBeSwitched())
      {
         return false;
      }

      GameObject g = gameObject;
      TrackPiece tp = g.GetComponent<TrackPiece>();
      if (tp != null && !tp.CurrentlyUsedByTrain)
      {
         float maxTime = 0f;
         bool playOpenEvents = true;

         ggMoveGameObject[] movable = g.GetComponentsInChildren<ggMoveGameObject>();
         foreach (ggMoveGameObject movableObject in movable)
         {
            maxTime = Mathf.Max(maxTime, movableObject.Duration);
            // Any child past time zero counts as open, so it is rewound and the close events play
            // instead. For example, children with durations 1.5 and 2 give a maxTime of 2.
            if (movableObject.CurrentAnimTime != 0)
            {
               movableObject.FNC_Rewind();
               playOpenEvents = false;
            }
            else
            {
               movableObject.FNC_Play();
            }
         }

         tp.ChangeCanBeConnectedStateIn(maxTime, gl);

         if (playSoundsEvents)
         {
            if (playOpenEvents && m_EventsToPlayWhenBridgeOpen != null)
            {
               m_EventsToPlayWhenBridgeOpen.Apply();
            }
            else if (!playOpenEvents && m_EventsToPlayWhenBridgeClose != null)
            {
               m_EventsToPlayWhenBridgeClose.Apply();
            }
         }
      }

      return true;
   }

   TrackPiece GetTrackPiece()
   {
      return gameObject.GetComponent<TrackPiece>();
   }


   bool CanBeSwitched()
   {
      TrackPiece tp = GetTrackPiece();
      if (tp == null)
      {
         Debug.LogError("SwitchableBridgeTrack with no TrackPiece on gameobject.. something's wrong!");
         return false;
      }
      return !tp.IsConnected();
   }
}
