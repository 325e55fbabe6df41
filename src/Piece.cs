/*
 * Tracks a buildable terrain or track piece: its build percentage, how many workers are assigned,
 * and where workers should stand. Build adds effort scaled by m_BuildForceFactor and reports
 * completion at 100, and PrepareWorker picks a start position and hands the piece to a worker. The
 * virtual methods let subclasses change building and placement.
 */
using UnityEngine;
using System.Collections.Generic;

public class Piece : MonoBehaviour 
{
	#region MEMBERS
	public enum ePieceType
	{
		eTerrain,
		eTrack
	}
	
	private ePieceType m_PieceType = ePieceType.eTerrain;
	
	public List<Transform> m_WorkerStartBuildPositionList = null;
	
	private int 	m_CurrentWorkerStartBuildPositionList = 0;
	private int		m_WorkerAssignedCount = 0;
	private float 	m_CurrentBuildPct = 0f;
	private bool	m_BuildStarted = false;
	public float 	m_BuildForceFactor = 1f;
	#endregion
	#region METHODS
	public void 	SetType(ePieceType t){m_PieceType = t;}
	public bool		IsTerrain(){return m_PieceType == ePieceType.eTerrain;}
	public bool		IsTrack(){return m_PieceType == ePieceType.eTrack;}
	
	public virtual bool Build(float f, bool canEndGame)
	{
		// A higher factor slows the build: effort 10 with factor 2 adds 5 percent, so 20 such
		// calls finish it.
		IncrCurrentBuildPct(f / m_BuildForceFactor);
		bool done = m_CurrentBuildPct >= 100f;
		return done;
	}
	
	public virtual void GetWorkerStartBuildPosition(out Vector3 pos, out Quaternion rot)
	{
		if(m_WorkerStartBuildPositionList != null && m_WorkerStartBuildPositionList.Count > 0)
		{
			// Hands out positions round-robin: with three entries, calls return 0, 1, 2 and then
			// wrap to 0.
			Transform trans = m_WorkerStartBuildPositionList[m_CurrentWorkerStartBuildPositionList++];
			pos = trans.position;
			
			if(m_CurrentWorkerStartBuildPositionList == m_WorkerStartBuildPositionList.Count)
			{
				m_CurrentWorkerStartBuildPositionList = 0;
			}
		}
		else
		{
			// position random within 3m
			Vector2 vec = Random.insideUnitCircle;
			Vector3 dir = new Vector3(vec.x, 0f, vec.y);
			float dist = 3f;
			pos = transform.position + dir * dist;
		}
		
		// Workers take the piece's own rotation whichever branch set the position.
		rot = transform.rotation;
	}
	
	public virtual void GetWorkerEndBuildPosition(out Vector3 pos, out Quaternion rot)
	{
		// Uses the same source, so with a list each call also advances the round-robin index.
		GetWorkerStartBuildPosition(out pos, out rot);
	}
	
	public virtual void PrepareWorker(Worker w, TerrainPiece.TerrainType tt)
	{
		Vector3 pos;
		Quaternion rot;
		GetWorkerStartBuildPosition(out pos, out rot);
		w.GoToSpecificPositionBeforePreparingTerrainState(pos, rot);
		w.SetPieceToBuild(this, tt, true);
	}
	
	public void IncrWorkerAssignedCount(){++m_WorkerAssignedCount;}
	public void DecrWorkerAssignedCount(){--m_WorkerAssignedCount;}
	public void ResetWorkerAssignedCount(){m_WorkerAssignedCount = 0;}
	public bool HaveNoWorkerAssigned(){return m_WorkerAssignedCount == 0;}
	
	/// <summary>
	/// Maps 0 to 100 percent onto 0 to 1; values past 100 give more than 1.
	/// </summary>
	public float GetCurrentBuildPctAsAlpha(){return m_CurrentBuildPct * 0.01f;}
	/// <summary>
	/// Any call, even with 0, marks the build as started.
	/// </summary>
	public void IncrCurrentBuildPct(float f){m_CurrentBuildPct += f; m_BuildStarted = true;}
	public bool IsBuildDone(){return m_CurrentBuildPct >= 100f;}
	public void SetBuildDone(){m_CurrentBuildPct = 100f;}
	public bool BuildHasNotStarted(){return !BuildHasStarted();}
	public bool BuildHasStarted(){return m_BuildStarted;}
	#endregion
}
