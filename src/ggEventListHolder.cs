/*
 * Holds an ordered list of ggEventBase events and fires them as a group. The Apply overloads
 * funnel into the five-argument Apply, which adds m_GlobalDelay to each event's own Delay. Events
 * at zero or less run at once; the others wait in a DelayApply coroutine started on this holder.
 * Every overload except the five-argument one returns early while the holder is disabled, and
 * disabling it runs ApplyDisable on every event.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("IxronorGames/Events/Event List Holder")]
public class ggEventListHolder : MonoBehaviour
{
   [SerializeField]
   public bool m_Debug;
   [SerializeField]
   public float m_GlobalDelay;

   [SerializeField]
   public List<ggEventBase> m_EventList = new List<ggEventBase>( 2 );
   [SerializeField]
   public string UserName = "default";

   public void CreateInstance()
   {
      m_EventList = new List<ggEventBase>( 2 );
   }

   /// <summary>
   /// The given list replaces the fresh one outright and may be null; Count then reports 0, and the
   /// guarded paths skip it.
   /// </summary>
   public void SetEventList( List<ggEventBase> a_EventList )
   {
      CreateInstance();
      m_EventList = a_EventList;
   }

   /// <summary>
   /// Unity calls this when the component is disabled or destroyed, so every event gets its
   /// ApplyDisable step at that point.
   /// </summary>
   public void OnDisable()
   {
      ApplyDisable();
   }

    // Use this from the animation window to call Apply
   public void FNC_Apply()
   {
      Apply();
   }

   public void FNC_StopAllCoroutines()
   {
      if( m_EventList != null && enabled )
      {
          StopAllCoroutines();
      }
   }

   // Use relative to time passed in
   public void ApplyUsingDelayAsTime( float f )
   {
       // Treats f as elapsed time: each event whose own Delay is at most f is applied at once at
       // the origin, with position and rotation ignored, and then has enabled cleared.
       // m_GlobalDelay is not used. With delays 0, 1 and 2 and f = 1.5, the first two run.
       if (!enabled)
           return;

       if (m_EventList == null)
           return;

       Vector3 a_ObjectPosition = Vector3.zero;
       Quaternion a_ObjectRotation = Quaternion.identity;

       bool a_IgnorePosRot = true;

       foreach (ggEventBase GenericEvent in m_EventList)
       {
           // Apply delay
           float delay = GenericEvent.Delay;

           if (delay <= f)
           {
               GenericEvent.SetupID(false);
               GenericEvent.Apply(a_ObjectPosition, a_ObjectRotation, a_IgnorePosRot);
               GenericEvent.enabled = false;
           }
       }

   }

   public void Apply()
   {
      if( !enabled )
         return;

      Apply( Vector3.zero, Quaternion.identity, true );
   }

   public void Apply(bool a_IgnorePosRot)
   {
      Apply( Vector3.zero, Quaternion.identity, a_IgnorePosRot );
   }

   public void Apply( bool a_IgnorePosRot, bool a_Debug )
   {
      Apply( Vector3.zero, Quaternion.identity, a_IgnorePosRot, a_Debug );
   }

   public void Apply( Vector3 a_Position, Quaternion a_Rotation, bool a_IgnorePosRot )
   {
      Apply( a_Position, a_Rotation, a_IgnorePosRot, false );
   }

   public bool Apply( Vector3 a_Position, Quaternion a_Rotation, bool a_IgnorePosRot, bool a_Debug )
   {
      if( !enabled )
         return false;

      if( m_EventList != null )
      {
         Apply( a_Position, a_Rotation, m_GlobalDelay, a_IgnorePosRot, a_Debug || m_Debug );
         // Returns true whenever the list exists, even if every event was delayed or skipped by
         // its own checks.
         return true;
      }

      return false;
   }

   public int Count()
   {
      if( m_EventList == null )
         return 0;

      return m_EventList.Count;
   }

   public ggEventBase Get( int a_Index )
   {
      return m_EventList[ a_Index ];
   }

   public void Add( ggEventBase a_GenEvent )
   {
      m_EventList.Add( a_GenEvent );
   }

   public void Remove( int a_Index )
   {
      m_EventList.RemoveAt( a_Index );
   }

	// Deactivates enabled events without starting the events themselves
   public void ApplyDisable()
   {
		// Like the Apply paths, a null list (SetEventList allows one) is skipped.
		if( m_EventList == null )
			return;
		foreach(ggEventBase GenericEvent in m_EventList)
		{
         	GenericEvent.ApplyDisable();
		}
	}

   public void StopAllCoroutines()
   {
      // Delayed events wait in coroutines on this holder, so those stop here too.
      base.StopAllCoroutines();
      foreach( ggEventBase GenericEvent in m_EventList )
      {
         GenericEvent.StopAllCoroutines();
      }
   }

   // a_Position - object position
   // a_Rotation - object rotation
   // a_IgnorePosRot - By default a new object will not have it's a_Position and a_Rotation set
   public void Apply( Vector3 a_Position, Quaternion a_Rotation, float a_GlobalDelay, bool a_IgnorePosRot, bool a_Debug )
   {
      // Events are handled in list order; with a_Debug set, each one logs itself first, even if it
      // then waits.
      foreach( ggEventBase GenericEvent in m_EventList )
      {
         if( a_Debug )
            GenericEvent.OnDebug();
         // Apply delay
         float delay = a_GlobalDelay + GenericEvent.Delay;
         // For example, a global delay of 0.5 and an event delay of -0.5 give 0 and run now, while
         // 0.5 and 0.25 give 0.75 and wait.
         if( delay <= 0.0f )
         {
            GenericEvent.SetupID(false);
            GenericEvent.Apply( a_Position, a_Rotation, a_IgnorePosRot );
         }
         else
         {
            // The coroutine belongs to this holder, so StopAllCoroutines here, or deactivating the
            // holder's GameObject, halts events that are still pending.
            StartCoroutine( GenericEvent.DelayApply( a_Position, a_Rotation, a_IgnorePosRot, delay ) );
         }
      }
   }
}
