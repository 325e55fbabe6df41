/*
 * Snaps a GameObject to another Transform's world position and rotation, then finishes the event;
 * scale and parenting stay as they were.
 */
using System;
using UnityEngine;

[System.Serializable]
[AddComponentMenu("")] // Hide in menu
public class ggEventSetGameObjectTransform : ggEventBase
{
   public GameObject GameObject;
   public Transform Transform;

   public ggEventSetGameObjectTransform()
   {
      m_Type = eType.SetGameObjectTransform;
   }

   bool IsValid()
   {
      return Enabled && GameObject != null && Transform != null;
   }

   public override void Apply( Vector3 a_Position, Quaternion a_Rotation, bool a_IgnorePosRot )
   {
      if (!IsValid())
         return;

      // World-space values are copied, so the result is the same whatever the two objects' parents
      // are.
      GameObject.transform.position = Transform.position;
      GameObject.transform.rotation = Transform.rotation;
      Finish();
   }

   public override void OnDebug()
   {
      if (!IsValid())
         return;
      base.OnDebug();
      Debug.Log("   - Set Game Object Transform " + Transform + " on " + GameObject.name );
   }

}
