/*
 * Sets up a train of objects that follow a sequence of PathLists: one master and a list of slaves,
 * each given a PathFollower2 that reports to this handler's end-of-path callback. Init adds the
 * components, then EndInit places them, slaves from last to first and the master at the end, each
 * further along the path by its distance to the one before. OnReachedEndOfPath moves a follower to
 * the next or previous PathList and forwards the event, or at the ends stops the master and,
 * through its slave list, every slave.
 */
using UnityEngine;
using System.Collections.Generic;

public class PathFollowerHandler : MonoBehaviour 
{
	#region DELEGATES
	public delegate void OnReachedCurrentPathListIndexWhileRewind();
	public delegate void OnReachedEndOfPathDelegate(bool rewind, PathFollower2 PF);
	#endregion
	
	#region MEMBERS
	public GameObject m_MasterGO = null;
	private PathFollower2 m_MasterGOPathFollower = null;
	public List<GameObject> m_SlaveGOList = null;
	private int m_CurrentPathListIndex = 0;
	public float m_CurrentOffsetOnPath = 0f;
	private Vector3 m_LastSlavePos;
	
	public OnReachedCurrentPathListIndexWhileRewind m_OnReachedCurrentPathListIndexWhileRewind = null;
	public int m_StopOnCurrentPathListIndexWhileRewind = 0;
	
	private List<PathFollower2> m_SlaveGOPathFollowerList = new List<PathFollower2>();
	
	public float m_Speed = 10f;
	
	public List<PathList> m_PathLists = new List<PathList>();
	public OnReachedEndOfPathDelegate m_OnReachedEndOfPathDelegate = null;
	
	public void SetCurrentPathListIndex(int i)
	{
		m_CurrentPathListIndex = i;
	}
	
	/// <summary>
	/// Sum of straight-line distances between consecutive waypoints; 0 when there are fewer than
	/// two.
	/// </summary>
	private float ComputePathLength(PathList PL)
	{
		float rv = 0f;
		for(int i = 1; i < PL.m_TransformList.Count; ++i)
		{
			rv += Vector3.Distance(PL.m_TransformList[i-1].position, PL.m_TransformList[i].position);
		}
		return rv;
	}
	
	private void InitPathFollowerComponentOnEachSlaveGO()
	{
		if(m_SlaveGOList == null || m_SlaveGOList.Count == 0)
		{
			m_LastSlavePos = m_MasterGO.transform.position;
			return;
		}
		
		m_LastSlavePos = m_SlaveGOList[m_SlaveGOList.Count - 1].transform.position;
		
		// Offsets build up from the last slave forward. Example: slaves s0 and s1 2 units apart,
		// master 3 ahead of s0, starting offset 0: s1 gets 0, s0 gets 2 and the master gets 5.
		for(int i = m_SlaveGOList.Count - 1; i >= 0; --i)
		{
			// Relies on Init having added one follower per slave, in the same order.
			PathFollower2 PF = m_SlaveGOPathFollowerList[i];
			
			PF.m_CurrentPathListIndex = m_CurrentPathListIndex;
			
			m_CurrentOffsetOnPath += Vector3.Distance(m_LastSlavePos, m_SlaveGOList[i].transform.position);
			
			m_LastSlavePos = m_SlaveGOList[i].transform.position;
			PF.InitPath(m_PathLists[PF.m_CurrentPathListIndex], m_CurrentOffsetOnPath);
		}
	}
	
	private void InitPathFollowerComponentOnMasterGO()
	{
		m_CurrentOffsetOnPath += Vector3.Distance(m_LastSlavePos, m_MasterGO.transform.position);
		
		m_MasterGOPathFollower.m_CurrentPathListIndex = m_CurrentPathListIndex;
		m_MasterGOPathFollower.InitPath(m_PathLists[m_MasterGOPathFollower.m_CurrentPathListIndex], m_CurrentOffsetOnPath);
		m_MasterGOPathFollower.m_SlaveGOPathFollowerList = m_SlaveGOPathFollowerList;
		// Cleared once the master is placed, so a later EndInit starts from zero.
		m_CurrentOffsetOnPath = 0f;
	}
	
	private void InitPathFollowerComponent(PathFollower2 PF)
	{
		PF.InitPath(m_PathLists[PF.m_CurrentPathListIndex], 0f);
	}
	
	public void Init()
	{
		// master
		m_MasterGOPathFollower = m_MasterGO.AddComponent<PathFollower2>();
		m_MasterGOPathFollower.m_Speed = m_Speed;
		m_MasterGOPathFollower.m_OnReachedEndOfPathDelegate = OnReachedEndOfPath;
		
		// slaves
		foreach(GameObject go in m_SlaveGOList)
		{
			PathFollower2 PF = go.AddComponent<PathFollower2>();
			PF.m_Speed = m_Speed;
			PF.m_OnReachedEndOfPathDelegate = OnReachedEndOfPath;
			m_SlaveGOPathFollowerList.Add(PF);
		}
	}
	
	public void EndInit()
	{
		// computes path offsets
		float pathLength = ComputePathLength(m_PathLists[m_CurrentPathListIndex]);
		// Carries a large starting offset into later PathLists: offset 12 with a 10 unit first
		// path moves to index 1 with 2 units left.
		while(m_CurrentOffsetOnPath >= pathLength)
		{
			++m_CurrentPathListIndex;
			m_CurrentOffsetOnPath -= pathLength;
			pathLength = ComputePathLength(m_PathLists[m_CurrentPathListIndex]);
		}
		
		InitPathFollowerComponentOnEachSlaveGO();
		InitPathFollowerComponentOnMasterGO();
	}

	private void OnReachedEndOfPath(bool rewind, PathFollower2 PF)
	{
		// The master ends when a rewind reaches m_StopOnCurrentPathListIndexWhileRewind, which
		// also fires that callback, or when going forward on the last PathList. A slave ends only
		// when rewinding on PathList 0.
		bool reachEnd = false;
		if(PF == m_MasterGOPathFollower)
		{
			// we want to stop rewind if we reach a certain point
			if(rewind && PF.m_CurrentPathListIndex == m_StopOnCurrentPathListIndexWhileRewind)
			{
				reachEnd = true;
				if(m_OnReachedCurrentPathListIndexWhileRewind != null)
					m_OnReachedCurrentPathListIndexWhileRewind();
			}
			// we want to stop if we reached last index
			else if(!rewind && PF.m_CurrentPathListIndex == (m_PathLists.Count - 1))
			{
				reachEnd = true;
			}
		}
		// we also want the slave to stop on end of rewind
		else if(rewind && PF.m_CurrentPathListIndex == 0)
		{
			reachEnd = true;
		}
		
		if(reachEnd)
		{
			m_MasterGOPathFollower.Stop();
			return;
		}
		
		// incr & decr pos to build
		PF.m_CurrentPathListIndex += (rewind ? -1 : 1);
		
		if(m_OnReachedEndOfPathDelegate != null)
			m_OnReachedEndOfPathDelegate(rewind, PF);
	}
	#endregion
}
