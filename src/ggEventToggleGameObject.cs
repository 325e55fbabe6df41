/*
 * An event that flips a target's own active flag, then calls Finish; it does nothing when disabled
 * or without a target.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("")]
public class ggEventToggleGameObject : ggEventBase
{
		public GameObject 	GameObject;
	
		public ggEventToggleGameObject()
		{
				m_Type = ggEventBase.eType.ToggleGameObject;
		}

		private bool IsValid()
		{
				return (Enabled && GameObject != null);
		}
		
		public override void Apply(Vector3 a_Position, Quaternion a_Rotation, bool a_IgnorePosRot)
		{
				if(IsValid())
				{
						// activeSelf ignores parents, so an object under an inactive parent still
						// flips.
						GameObject.SetActive(!GameObject.activeSelf);
						Finish();
				}
		}

		public override void OnDebug()
		{
				if(IsValid()){
						base.OnDebug();
						Debug.Log ("   - Toggle Game Object " + GameObject.name);
				}
		}
	
};
