/*
 * Makes sure the target GameObject carries the component named by ComponentScript, adding it by
 * that type name when none is found, and then marks the event finished. Nothing further is invoked
 * on the component here.
 */
using System;
using UnityEngine;

[System.Serializable]
[AddComponentMenu("")] // Hide in menu
public class ggEventCallFunction : ggEventBase
{
   public GameObject GameObject;
   public string ComponentScript = string.Empty;

   public ggEventCallFunction()
   {
      m_Type = eType.CallFunction;
   }

   bool IsValid()
   {
      return Enabled && ComponentScript != string.Empty && GameObject != null;
   }

   public override void Apply( Vector3 a_Position, Quaternion a_Rotation, bool a_IgnorePosRot )
   {
      if (!IsValid())
         return;

      // A component with that name that is not a ggComponentBase casts to null, so it is treated
      // as absent.
      ggComponentBase s = GameObject.GetComponent( ComponentScript ) as ggComponentBase;
      if( s == null )
      {
         s = GameObject.AddComponent( ComponentScript ) as ggComponentBase;
      }

      Finish();
   }

   public override void OnDebug()
   {
      if( !IsValid() )
         return;

      base.OnDebug();
      Debug.Log("   - Call Function via script " + ComponentScript + " on " + GameObject.name );
   }

}
