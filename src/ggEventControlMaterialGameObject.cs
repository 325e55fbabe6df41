/*
 * Replaces the main material on the target GameObject's renderer when changeMainMaterial is set,
 * then finishes the event; nothing happens while the event is disabled or has no target.
 */
using System.Collections;
using System;
using UnityEngine;

[System.Serializable]
[AddComponentMenu("")] // Hide in menu
public class ggEventControlMaterialGameObject : ggEventBase
{
   public GameObject GameObject;
   public bool changeColour;
   public Color newColour = Color.white;


   public bool changeMainMaterial = false;
   public Material newMainMaterial;

   public ggEventControlMaterialGameObject()
   {
      m_Type = eType.ControlMaterialGameObject;
   }

   bool IsValid()
   {
      return Enabled && GameObject != null;
   }

   public override void Apply( Vector3 a_Position, Quaternion a_Rotation, bool a_IgnorePosRot )
   {
      if (!IsValid())
         return;

      if(changeMainMaterial)
      {
      	// Only this renderer is changed; other renderers that used the same material keep it.
      	GameObject.renderer.material = newMainMaterial;
      }

      Finish();
   }


   IEnumerator LerpColor()
   {
   	yield return new WaitForEndOfFrame();
   }
}
