/*
 * Moves a transform along a list of waypoint transforms by interpolating local position and
 * rotation between a "from" point and a "to" point on each physics step. InitPath copies the
 * waypoints, and Init then picks the first segment and clears SkipUpdate. After that, FixedUpdate
 * advances m_CurrentLerp and, within 0.1 units of the to point, steps both indices one way until
 * the last point (the first when rewinding), where updates stop and the end-of-path delegate
 * fires.
 */
using UnityEngine;
using System.Collections.Generic;

public class PathFollower : MonoBehaviour 
{
	public delegate void OnReachedEndOfPathDelegate();
	
	public List<Transform> m_Path = null;
	public Transform m_TransformToUpdate = null;
	public OnReachedEndOfPathDelegate m_OnReachedEndOfPathDelegate = null;

	private int m_FromPathIndex = 0;
	private int m_ToPathIndex = 0;
	/// <summary>
	/// Length of the current segment. FixedUpdate divides by it, so m_Speed is in units per second.
	/// </summary>
	private float m_DistanceToTarget = 0f;
	public float m_CurrentLerp = 0f;
	
	/// <summary>
	/// Starts true, so nothing moves until Init clears it. It is set again when the path end is
	/// reached.
	/// </summary>
	private bool m_SkipUpdate = true;
	private bool m_Paused = false;
	public bool m_Rewind = false;
	public float m_Speed = 1f;
	#region METHODS
	public void InitPath(List<Transform> a_Path)
	{
		// Copies the references into a new list, so later changes to the caller's list leave this
		// path unchanged.
		m_Path = new List<Transform>(a_Path.Count);
		
		foreach(Transform pathTrans in a_Path)
		{
			m_Path.Add(pathTrans);
		}
	}
	
	public bool SkipUpdate
	{
		get{return m_SkipUpdate;}
		set{m_SkipUpdate = value;}
	}
	
	public bool Paused
	{
		get{return m_Paused;}
		set{m_Paused = value;}
	}
	
	private Vector3 GetToPathPosition()
	{
		Debug.Log(m_Path[m_ToPathIndex]);
		return m_Path[m_ToPathIndex].localPosition;
	}
	
	private Quaternion GetToPathRotation()
	{
		return m_Path[m_ToPathIndex].localRotation;
	}
	
	private Vector3 GetFromPathPosition()
	{
		Debug.Log(m_Path[m_FromPathIndex]);
		return m_Path[m_FromPathIndex].localPosition;
	}
	
	private Quaternion GetFromPathRotation()
	{
		return m_Path[m_FromPathIndex].localRotation;
	}
	
	/// <summary>
	/// Runs once the to point is reached. It either ends the path, or shifts both indices one step
	/// so the old target becomes the new start, then recomputes the segment length and restarts the
	/// lerp at 0.
	/// </summary>
	private void UpdateDistanceToTarget()
	{
		bool reach = false;
		// check if from last element
		if(m_Rewind)
		{
			if(m_ToPathIndex == 0)
			{
				reach = true;
			}
		}
		else
		{
			if(m_ToPathIndex == (m_Path.Count - 1))
			{
				reach = true;
			}
		}

		if(reach)
		{
			SkipUpdate = true;
			if(m_OnReachedEndOfPathDelegate != null)
				m_OnReachedEndOfPathDelegate();
			return;
		}
		int offset = (m_Rewind ? -1 : 1);
		m_FromPathIndex += offset;
		m_ToPathIndex += offset;
		
		m_DistanceToTarget = Vector3.Distance(GetFromPathPosition(), GetToPathPosition());
		m_CurrentLerp = 0f;
	}
	
	private void CheckIfTransformReachedTarget(float threshold)
	{
		float currentDistance = Vector3.Distance(m_TransformToUpdate.localPosition, GetToPathPosition());
		if(currentDistance < threshold)
		{
			UpdateDistanceToTarget();	
		}
	}
	
	private void TogglePause()
	{
		Paused = !Paused;
	}
	
	private void InvertPathIndicies()
	{
		int tempIndex = m_FromPathIndex;
		m_FromPathIndex = m_ToPathIndex;
		m_ToPathIndex = tempIndex;
	}
	
	public void InvertAnimation()
	{
		m_Rewind = !m_Rewind;
		InvertPathIndicies();
		
		// Keeps the transform where it is after the swap: 0.3 of the way from A to B is 0.7 of the
		// way from B to A.
		m_CurrentLerp = 1f - m_CurrentLerp;
	}
	
	void Start () 
	{
	}
	
	public void Init()
	{
		SkipUpdate = false;
		
		// initialize indicies
		m_FromPathIndex = 0;
		// Needs at least two waypoints. The first segment runs from point 0 to point 1.
		m_ToPathIndex = m_FromPathIndex + 1;
		
		// reset lerp
		m_CurrentLerp = 0f;
		// set distance
		m_DistanceToTarget = Vector3.Distance(GetFromPathPosition(), GetToPathPosition());
		
		// reset lerp
		m_CurrentLerp = 0f;
		
		// The segment length was taken before the swap, which is fine because 0 to 1 and 1 to 0
		// have the same length. The follower then heads for point 0, where it ends.
		if(m_Rewind)
		{
			InvertPathIndicies();
		}
	}
	
	void FixedUpdate () 
	{
		if(SkipUpdate)
			return;
		
		// Pausing zeroes the step, but position, rotation and the arrival check still run every
		// tick.
		float t_Speed = m_Speed;
		if(Paused)
			t_Speed = 0f;
		
		// compute m_CurrentLerp
		m_CurrentLerp += (Time.fixedDeltaTime * t_Speed)/m_DistanceToTarget;
		// Example: a 5 unit segment at speed 1 with a 0.02 s step adds 0.004 per tick, so it takes
		// 250 ticks (5 s). Clamping holds the lerp at the to point.
		m_CurrentLerp = Mathf.Clamp01(m_CurrentLerp);
		
		// set position
		UpdateTransformPosition();
		UpdateTransformRotation();
		
		CheckIfTransformReachedTarget(0.1f);
	}
	
	private void UpdateTransformPosition()
	{
		Vector3 newPos = Vector3.Lerp(GetFromPathPosition(), GetToPathPosition(), m_CurrentLerp);
		m_TransformToUpdate.localPosition = newPos;
	}
	
	private void UpdateTransformRotation()
	{
		Quaternion newQuat = Quaternion.Lerp(GetFromPathRotation(), GetToPathRotation(), m_CurrentLerp);
		m_TransformToUpdate.localRotation = newQuat;
	}
	#endregion
}
