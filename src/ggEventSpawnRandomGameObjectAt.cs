/*
 * An event that clones one of four prefabs, picked at random, at a chosen Transform's pose and
 * then calls Finish; only the first prefab and the Transform must be set.
 */
using UnityEngine;
using System;
/// <summary>
/// Event: Spawn Random Game Object.	
/// </summary>
[Serializable]
[AddComponentMenu("")]
public class ggEventSpawnRandomGameObjectAt : ggEventBase
{
		public GameObject PrefabToInstantiate0;
		public GameObject PrefabToInstantiate1;
		public GameObject PrefabToInstantiate2;
		public GameObject PrefabToInstantiate3;
		public Transform Transform;
	
		/// <summary>
		/// Super of Spawn Game Object.
		/// </summary>
		public ggEventSpawnRandomGameObjectAt()
		{
				m_Type = ggEventBase.eType.SpawnRandomGameObjectAt;
		}

		private bool IsValid()
		{
				return (Enabled && PrefabToInstantiate0 != null && Transform != null);
		}
	    
	    int lastI = -1;
		
		public override void Apply(Vector3 a_Position, Quaternion a_Rotation, bool a_IgnorePosRot)
		{
				if(IsValid())
				{
					
						GameObject go = null;
						// Range(0,1000) yields 0 to 999, so the remainder is 0 to 3; a repeat of
						// the last index becomes 3 minus it, e.g. 1 becomes 2, which never equals
						// the last index.
						int i = UnityEngine.Random.Range(0,1000)%4;
					if (i == lastI)
						i = 3-lastI;
						if (i == 0)
					    	go = PrefabToInstantiate0;	
						if (i == 1)
							go = PrefabToInstantiate1;	
						if (i == 2)
							go = PrefabToInstantiate2;	
						if (i == 3)
							go = PrefabToInstantiate3;	
					 	
					lastI = i;
					
					// Empty slots fall back to the first prefab.
					if (go == null)
						go = PrefabToInstantiate0;
					GameObject.Instantiate(go, Transform.position, Transform.rotation);
					Finish();
				}
		}

		public override void OnDebug()
		{
				if(IsValid()){
						base.OnDebug();
						Debug.Log ("   - Spawn Game Object " + "?TODO? " + PrefabToInstantiate0.name + " At " + Transform);
				}
		}
	
};
