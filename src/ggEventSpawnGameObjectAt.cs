/*
 * An event that clones a prefab at the position and rotation of a chosen Transform, then calls
 * Finish; when disabled or missing either reference it does nothing.
 */
using UnityEngine;
using System;

[Serializable]
[AddComponentMenu("")]
public class ggEventSpawnGameObjectAt : ggEventBase
{
		public GameObject PrefabToInstantiate;
		public Transform Transform;
	
		public ggEventSpawnGameObjectAt()
		{
				m_Type = ggEventBase.eType.SpawnGameObjectAt;
		}

		private bool IsValid()
		{
				return (Enabled && PrefabToInstantiate != null && Transform != null);
		}

		public override void Apply(Vector3 a_Position, Quaternion a_Rotation, bool a_IgnorePosRot)
		{
				if(IsValid()){
						// The position, rotation and flag passed to Apply are not used.
						GameObject.Instantiate(PrefabToInstantiate, Transform.position, Transform.rotation);
						Finish();
				}
		}

		public override void OnDebug()
		{
				if(IsValid()){
						base.OnDebug();
						Debug.Log ("   - Spawn Game Object " + PrefabToInstantiate.name + " At " + Transform);
				}
		}
	
};
