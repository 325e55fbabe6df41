/*
 * Instantiates a prefab at a parent GameObject's position and rotation and makes the copy a child
 * of that parent, so each parent gets its own instance. Apply then finishes the event. Both the
 * prefab and the parent must be set.
 */
using System;
using UnityEngine;

[System.Serializable]
[AddComponentMenu("")] // Hide in menu
public class ggEventSpawnGameObject : ggEventBase
{
   public GameObject PrefabToInstantiate;
   public GameObject ParentGameObject;

   public ggEventSpawnGameObject()
   {
      m_Type = eType.SpawnGameObject;
   }

   bool IsValid()
   {
      return Enabled && PrefabToInstantiate != null && ParentGameObject != null;
   }

   public override void Apply( Vector3 a_Position, Quaternion a_Rotation, bool a_IgnorePosRot )
   {
      if (!IsValid())
         return;

      if (ParentGameObject != null)
      {
         // The copy is placed at the parent's world pose before it is attached, so it ends up with
         // no offset from the parent.
         GameObject NewFollower = UnityEngine.Object.Instantiate(PrefabToInstantiate, ParentGameObject.transform.position, ParentGameObject.transform.rotation) as GameObject;
         // Parent object to monster and move to same position -> have made a unique object for each monster
         NewFollower.transform.parent = ParentGameObject.transform;
      }
      else
      {
         if (a_IgnorePosRot)
         {
            UnityEngine.Object.Instantiate(PrefabToInstantiate);
         }
         else
         {
            UnityEngine.Object.Instantiate(PrefabToInstantiate, a_Position, a_Rotation);
         }
      }

      Finish();
   }

   public override void OnDebug()
   {
      if ( ! IsValid() )
         return;

      base.OnDebug();
      if (ParentGameObject != null)
      {
         Debug.Log("   - Spawn Game Object " + PrefabToInstantiate.name + " parented to " + ParentGameObject.name);
      }
      else
      {
         Debug.Log("   - Spawn Game Object " + PrefabToInstantiate.name);
      }
   }

}
