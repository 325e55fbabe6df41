/*
 * Holds an ordered list of waypoint transforms, with accessors for the first and last point's
 * world or local position and rotation. Reverse flips both the order and the facing of every
 * waypoint.
 */
using UnityEngine;
using System.Collections.Generic;

public class PathList : MonoBehaviour 
{
	public List<Transform> m_TransformList = null;
	
	public Vector3 GetFirstPosition(){return m_TransformList[0].position;}
	public Vector3 GetFirstLocalPosition(){return m_TransformList[0].localPosition;}
	public Quaternion GetFirstRotation(){return m_TransformList[0].rotation;}
	
	public Vector3 GetLastPosition(){return m_TransformList[m_TransformList.Count - 1].position;}
	public Vector3 GetLastLocalPosition(){return m_TransformList[m_TransformList.Count - 1].localPosition;}
	public Quaternion GetLastRotation(){return m_TransformList[m_TransformList.Count - 1].rotation;}
	
	public void Reverse()
	{
		m_TransformList.Reverse();
		for(int i=0; i < m_TransformList.Count; ++i)
		{
			// Right-multiplying turns each waypoint 180 degrees about its own up axis. The
			// transforms are shared with any follower that copied them, so those followers see the
			// new rotations but keep their own order.
			m_TransformList[i].rotation *= Quaternion.AngleAxis(180, Vector3.up);
		}
	}
}
