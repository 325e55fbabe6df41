using UnityEngine;

public class EndOfTrackPrefab : MonoBehaviour
{
	/// <summary>
	/// Meant to be assigned in the inspector.
	/// </summary>
	public Transform m_MoveWorkerToTransform;	// GO that the worker moves to when they've decided to work at the end of the track.
	
	public EndOfTrackPrefab() {}
}
