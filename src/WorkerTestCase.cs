/*
 * Holds a worker team and several track pieces set in the Inspector; its public FNC methods pass
 * the next or the second-next piece to the team's Build method, and Start calls FNC_Init.
 */
using UnityEngine;

public class WorkerTestCase : MonoBehaviour
{
    public WorkerTeam    m_WorkerTeam;    
    public TrackPiece    m_LastTrackPieceBuilt;
    public TrackPiece    m_TrackPieceToBuild;
    public TrackPiece    m_NextTrackPieceToBuild;
    public TrackPiece    m_Next2TrackPieceToBuild;

	// Use this for initialization
	void Start ()
    {
        FNC_Init();
	}

    public void FNC_Init()
    {
    }

    public void FNC_BuildNextTrackPiece()
    {
        m_WorkerTeam.Build(m_NextTrackPieceToBuild);
    }

    public void FNC_BuildNext2TrackPiece()
    {
        m_WorkerTeam.Build(m_Next2TrackPieceToBuild);
    }
}
