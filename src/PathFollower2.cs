/*
 * Drives a transform along world-space waypoints at constant speed by stepping along a unit
 * direction vector, and blends rotation by how much of the current segment is left. InitPath
 * copies a PathList's transforms, snaps to its first point (its last when rewinding) and can skip
 * ahead by a distance offset. FixedUpdateFunc, called from outside each tick, moves the transform
 * until a dot-product test shows it has passed the current waypoint, then advances the indices or
 * reports the path end through the delegate. Stop, Toggle, Resume and Rewind act on this follower
 * and recursively on each follower in m_SlaveGOPathFollowerList.
 */
using UnityEngine;
using System.Collections.Generic;

public class PathFollower2 : MonoBehaviour 
{
	#region DELEGATES
	public delegate void OnReachedEndOfPathDelegate(bool rewind, PathFollower2 PF);
	#endregion
	
	#region MEMBERS
	public Transform m_TargetTransform = null;
	public List<Transform> m_TransformList = null;
	
	private int	m_CurrentTransformIndex = 0;
	private int m_PreviousTransformIndex = 0;
	/// <summary>
	/// Unit vector from the previous waypoint to the current one. m_CurrentDistanceToTravel keeps
	/// that segment's length from before normalising.
	/// </summary>
	private Vector3 m_CurrentDirection = Vector3.zero;
	private float m_CurrentDistanceToTravel = 0f;
	/// <summary>
	/// Fraction of the segment still left: 1 at the previous waypoint and 0 at the current one. It
	/// is used as the rotation blend weight.
	/// </summary>
	private float m_CurrentLerpValue = 0f;
	public int m_CurrentPathListIndex = 0;
	
	public OnReachedEndOfPathDelegate m_OnReachedEndOfPathDelegate = null;
	
	private bool m_Rewind = false;
	public float m_Speed = 1f;
	/// <summary>
	/// Followers that repeat every Stop, Toggle, Resume and Rewind call. PathFollowerHandler
	/// assigns its slave list here for the master.
	/// </summary>
	public List<PathFollower2> m_SlaveGOPathFollowerList = new List<PathFollower2>();
	private bool m_SkipUpdate = false;
	private bool m_Animate = true;
	private Carriage m_CarriageOwner = null;
	#endregion
	
	#region METHODS
	private Vector3 	GetCurrentTransformPosition(){return m_TransformList[m_CurrentTransformIndex].position;}
	private Quaternion 	GetCurrentTransformRotation(){return m_TransformList[m_CurrentTransformIndex].rotation;}
	private Vector3 	GetPreviousTransformPosition(){return m_TransformList[m_PreviousTransformIndex].position;}
	private Quaternion 	GetPreviousTransformRotation(){return m_TransformList[m_PreviousTransformIndex].rotation;}
	
	public bool	GetRewind{get{return m_Rewind;}}
	
	public bool	SkipUpdate
	{
		get{return m_SkipUpdate;}
		set{m_SkipUpdate = value;}
	}
	
	public Carriage CarriageOwner
	{
		get{return m_CarriageOwner;}
		set{m_CarriageOwner = value;}
	}
	
	void Awake()
	{
		// The moved transform is this object's own, replacing any value assigned beforehand.
		m_TargetTransform = transform;
	}
	
	public void InitPath(PathList PL, float offsetOnPath)
	{
		// create m_TransformList based on PL
		m_TransformList = new List<Transform>(PL.m_TransformList.Count);
		foreach(Transform trans in PL.m_TransformList)
		{
			m_TransformList.Add(trans);
		}	
		
		m_CurrentTransformIndex = (m_Rewind ? (m_TransformList.Count - 1) : 0);
		
		m_TargetTransform.position = m_TransformList[m_CurrentTransformIndex].position;
		m_TargetTransform.rotation = m_TransformList[m_CurrentTransformIndex].rotation;
		
		// Builds the first segment: the start point becomes previous, the next point becomes
		// current, and direction and length are computed.
		NextTransformIndex();
		
		// apply offset
		if(offsetOnPath > 0f)
		{
			// Consumes whole segments while the offset covers them. Example: segments of 4 and 6
			// units with offset 5; the first pass snaps to point 1 and leaves 1, then the follower
			// is placed 1 unit toward point 2 with m_CurrentLerpValue 1 - 1/6.
			while(offsetOnPath >= m_CurrentDistanceToTravel)
			{
				m_TargetTransform.position = m_TransformList[m_CurrentTransformIndex].position;
				m_TargetTransform.rotation = m_TransformList[m_CurrentTransformIndex].rotation;
				offsetOnPath -= m_CurrentDistanceToTravel;
				
				NextTransformIndex();
			}
			
			m_TargetTransform.position  = m_TargetTransform.position + (m_CurrentDirection * offsetOnPath);
			m_CurrentLerpValue = 1f - offsetOnPath/m_CurrentDistanceToTravel;
			Quaternion rotation = Quaternion.Lerp(GetCurrentTransformRotation(), GetPreviousTransformRotation(), m_CurrentLerpValue);
			m_TargetTransform.rotation = rotation;
		}
	}
	
	public void Resume()
	{
		m_Animate = true;
		// Only undoes the swap when currently rewinding, so Resume on a forward follower just
		// re-enables animation. Slaves resume before m_Rewind is cleared, and each one checks its
		// own flag.
		if(m_Rewind)
		{
			// revert directon and indices
			m_CurrentDirection = -m_CurrentDirection;
			int tempIndex = m_CurrentTransformIndex;
			m_CurrentTransformIndex = m_PreviousTransformIndex;
			m_PreviousTransformIndex = tempIndex;
		}
		if(m_SlaveGOPathFollowerList != null)
		{
			foreach(PathFollower2 PF in m_SlaveGOPathFollowerList)
			{
				PF.Resume();
			}
		}
		m_Rewind = false;
	}
	
	public void Stop()
	{
		m_Animate = false;
		if(m_SlaveGOPathFollowerList != null)
		{
			foreach(PathFollower2 PF in m_SlaveGOPathFollowerList)
			{
				PF.Stop();
			}
		}
	}
	
	public void Toggle()
	{
		m_Animate = !m_Animate;
		if(m_SlaveGOPathFollowerList != null)
		{
			foreach(PathFollower2 PF in m_SlaveGOPathFollowerList)
			{
				PF.Toggle();
			}
		}
	}
	
	/// <summary>
	/// Reverses in place: the direction flips and previous and current swap, so the follower heads
	/// back to the waypoint it just left.
	/// </summary>
	public void Rewind()
	{
		m_Animate = true;
		m_Rewind = true;
		
		// revert directon and indices
		m_CurrentDirection = -m_CurrentDirection;
		int tempIndex = m_CurrentTransformIndex;
		m_CurrentTransformIndex = m_PreviousTransformIndex;
		m_PreviousTransformIndex = tempIndex;
		if(m_SlaveGOPathFollowerList != null)
		{
			foreach(PathFollower2 PF in m_SlaveGOPathFollowerList)
			{
				PF.Rewind();
			}
		}
	}
	
	private void ComputeCurrentDirection()
	{
		m_CurrentDirection = GetCurrentTransformPosition() - GetPreviousTransformPosition();
		m_CurrentDistanceToTravel = m_CurrentDirection.magnitude;
		m_CurrentDirection.Normalize();
	}
	
	private int GetCurrentTransformIndexOffset()
	{
		return m_Rewind ? -1 : 1;
	}
	
	/// <summary>
	/// At the last waypoint (the first when rewinding) the indices stay put and only the delegate
	/// fires. Since nothing changes on that branch, the next FixedUpdateFunc reports the end again
	/// unless the delegate stops or re-initialises the follower.
	/// </summary>
	private void NextTransformIndex()
	{
		// check if end of list
		bool reachEnd = false;
		if(!m_Rewind && m_CurrentTransformIndex == (m_TransformList.Count - 1))
		{
			reachEnd = true;
		}
		// check if begin of list
		else if(m_Rewind && m_CurrentTransformIndex == 0)
		{
			reachEnd = true;
		}
		
		if(reachEnd)
		{
			if(m_OnReachedEndOfPathDelegate != null)
				m_OnReachedEndOfPathDelegate(m_Rewind, this);
			return;
		}
		
		// handle indices
		m_PreviousTransformIndex = m_CurrentTransformIndex;
		m_CurrentTransformIndex += GetCurrentTransformIndexOffset();
		ComputeCurrentDirection();
	}
	
	private void UpdateTransformPosition()
	{
		// Moves speed times the fixed step along the direction each tick; at speed 10 and 0.02 s
		// that is 0.2 units.
		m_TargetTransform.position = m_TargetTransform.position + Time.fixedDeltaTime * m_Speed * m_CurrentDirection;
	}
	
	private void UpdateTransformRotation()
	{
		Quaternion rotation = Quaternion.Lerp(GetCurrentTransformRotation(), GetPreviousTransformRotation(), m_CurrentLerpValue);
		m_TargetTransform.rotation = rotation;
	}
	
	/// <summary>
	/// Also refreshes m_CurrentLerpValue as the remaining distance over the segment length. The
	/// offset from the waypoint is compared with the transform's forward axis (flipped when
	/// rewinding), and a positive dot product means the waypoint is already behind. This relies on
	/// the transform facing along its path.
	/// </summary>
	private bool ReachedTargetPosition()
	{
		Vector3 Dir = m_TargetTransform.position - GetCurrentTransformPosition();
		
		// handle distance travelled
		float magnitude = Dir.magnitude;
		m_CurrentLerpValue = magnitude/m_CurrentDistanceToTravel;
		
		if(m_Rewind)
		{
			Dir *= -1f;
		}
		
		// if forward is the same dir than our dir
		// it means we reached the m_CurrentTransformIndex
		float dot = Vector3.Dot(m_TargetTransform.forward, Dir.normalized);

		// reached target
		return dot > 0f;
	}
	
	/// <summary>
	/// Not a Unity message, so something else must call it. A tick that detects arrival only
	/// advances the segment and skips movement.
	/// </summary>
	public void FixedUpdateFunc () 
	{
		if(SkipUpdate || !m_Animate)
			return;
		
		if(m_TransformList == null)
			return;
		
		if(ReachedTargetPosition())
		{
			NextTransformIndex();
			return;
		}
		UpdateTransformPosition();
		UpdateTransformRotation();
		
	}
	#endregion
}
