using System;
using UnityEngine;

public class ggGameObjectInstancer
{
		public ggGameObjectInstancer ()
		{
		}
		
		/// <summary>
		/// Instantiate the specified a_Prefab, a_Transform and a_AttachToTransform.
		/// </summary>
		/// <param name='a_Prefab'>
		/// A_ prefab.
		/// </param>
		/// <param name='a_Transform'>
		/// The position/rotation to be instanciated at
		/// </param>
		/// <param name='a_AttachToTransform'>
		/// Set to true if the Instanced GameObject has to be child of a_Transform. 
		/// </param>
		public static GameObject Instantiate (GameObject a_Prefab, Transform a_Transform,bool a_AttachToTransform)
		{
			// The instance starts at the position and rotation of a_Transform.
			GameObject go = UnityEngine.Object.Instantiate(a_Prefab,a_Transform.position,a_Transform.rotation) as GameObject;
			// Parenting after instantiation keeps the world position, so the instance sits at the
			// parent's origin.
			if(a_AttachToTransform)
				go.transform.parent = a_Transform;
			return go;
		}
	
		/// <summary>
		/// Instantiate the specified a_Prefab, a_Position and a_Rotation.
		/// </summary>
		/// <param name='a_Prefab'>
		/// A_ prefab.
		/// </param>
		/// <param name='a_Position'>
		/// A_ position.
		/// </param>
		/// <param name='a_Rotation'>
		/// A_ rotation.
		/// </param>
		public static GameObject Instantiate (GameObject a_Prefab, Vector3 a_Position, Quaternion a_Rotation)
		{
			return UnityEngine.Object.Instantiate(a_Prefab,a_Position,a_Rotation) as GameObject;
		}
}
