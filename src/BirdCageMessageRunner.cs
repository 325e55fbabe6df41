using System.Collections;
using UnityEngine;

namespace BirdCage
{
	/// <summary>
	/// The object whose coroutines carry the messages; made on first use and kept across scene
	/// loads.
	/// </summary>
	public class BirdCageMessageRunner : MonoBehaviour
	{
		static BirdCageMessageRunner s_Instance;

		public static void Run(IEnumerator routine)
		{
			if(s_Instance == null)
			{
				GameObject go = new GameObject("BirdCageMessageRunner");
				DontDestroyOnLoad(go);
				s_Instance = go.AddComponent<BirdCageMessageRunner>();
			}
			s_Instance.StartCoroutine(routine);
		}
	}
}
