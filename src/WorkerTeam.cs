/*
 * Coordinates a crew of workers building queued track and terrain pieces. Init clones each prefab
 * into the crew. Build and PrepareTerrain add pieces to a work list and raise the ReassignWorkers
 * flag, which Update consumes once per frame to hand ready, unassigned workers to pieces. When a
 * worker goes idle, WorkerIdle either drops its piece from the list or swaps a finished terrain
 * piece for its pending track piece, then raises the flag again. When the list empties after a
 * pass that had work, Update sends the crew toward the end of the track, and if PrepareToWinGame
 * was called it ends the game.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WorkerTeam : MonoBehaviour
{
    /// <summary>
    /// Set through the AudioBank property and played by PlayAudioClip unless mute mode is on.
    /// </summary>
    WorkerAudioBank      m_AudioBank;
    GameLogic            m_GameLogic;
    bool                 m_MuteMode;

    /// <summary>
    /// Read only by Init, where null entries are skipped, so adding or clearing entries later has
    /// no effect on the current crew.
    /// </summary>
    [HideInInspector] public List<Worker> m_WorkerCrewPrefabList = new List<Worker>(4);
    /// <summary>
    /// Live worker instances; their order sets each worker's slot on the build circle, and
    /// GetSpecialist returns the last one.
    /// </summary>
    List<Worker> m_CurrentCrew = new List<Worker>(4);

    // all the different terrain types present in worker team
    private List<TerrainPiece.TerrainType> m_SuppTerrainTypeList = new List<TerrainPiece.TerrainType>(4);
    /// <summary>
    /// Pieces in the order they were requested; ReassignWorkersFunc walks it front to back, and its
    /// count drives CanBuildNewTrack and the end-of-game check.
    /// </summary>
    private List<Piece> m_GenPieceToWorkOn = new List<Piece>(4);

    /// <summary>
    /// Consumed and cleared by Update, so raising it several times in one frame still leads to a
    /// single assignment pass.
    /// </summary>
    public bool ReassignWorkers
    {
        get { return m_ReassignWorkers; }
        set { m_ReassignWorkers = value; }
    }

    bool m_ReassignWorkers;
    /// <summary>
    /// Set after a pass with queued work, so the crew is sent to the track end only once when the
    /// list becomes empty.
    /// </summary>
    bool m_CanReassignWorkersToEndOfTrack;
    bool m_ForceReassignWorkersToEndOfTrack;

    /// <summary>
    /// Recomputed by AddExtraWorker as 1 divided by crew size, e.g. 0.25 for four workers.
    /// </summary>
    [HideInInspector] public float m_BuildForceMultiplier = 1.0f;
    /// <summary>
    /// Applied once to each worker's speed as it joins; changing it later does not rescale workers
    /// already in the crew.
    /// </summary>
    [HideInInspector] public float m_SpeedMultiplier = 1.0f;

    /// <summary>
    /// Limit on queued pieces checked by CanBuildNewTrack; callers can set it but not read it.
    /// </summary>
    int m_TrackPieceInConstructionMaxCount = 4;
    public int TrackPieceInConstructionMaxCount
    {
        set { m_TrackPieceInConstructionMaxCount = value; }
    }

    public WorkerAudioBank AudioBank
    {
        set { m_AudioBank = value; }
    }

    public void Start()
    {

    }

    public void SetMuteMode(bool b)
    {
        m_MuteMode = b;
    }

    bool soundPlayed = false;
    /// <summary>
    /// Starts at -10, so the five-second throttle in AssignWorkerToPiece lets the very first
    /// assignment play a clip.
    /// </summary>
    float soundPlayedTime = -10.0f;

    void PlayAudioClip(TerrainPiece.TerrainType tp)
    {
        if (m_MuteMode == false)
            m_AudioBank.Play(tp);
    }

    /// <summary>
    /// Once set, Update ends the game on the first frame the list is empty, then clears the flag.
    /// </summary>
    bool canWinGame = false;
    Track m_Track;
    TrackPiece m_LastValidTrackPiece = null;
    TrackPiece m_LastTrackPieceAlreadyPlacedByDesign = null;


	/// <summary>
	/// Must run before any call that uses m_GameLogic or m_Track. Each clone is placed at the
	/// track's last piece, and unlike AddExtraWorker this path does not recompute build-force
	/// multipliers.
	/// </summary>
	public void Init(GameLogic gl, Track T, TrackPiece lastTrackPieceBuilt)
	{
        m_GameLogic = gl;
        m_Track = T;
        m_LastTrackPieceAlreadyPlacedByDesign = lastTrackPieceBuilt;
        foreach (Worker wp in m_WorkerCrewPrefabList)
        {               
            if (wp == null)
                continue;

            Worker w = (Worker)GameObject.Instantiate(wp);
            LocalAddExtraWorker(w, true);
        }
	}




    float GetRotationStepInDegrees()
    {
        // Only reached with at least two workers, e.g. 90 degrees for four.
        return 360.0f/m_CurrentCrew.Count;
    }

    /// <summary>
    /// Spaces workers evenly on a 2.5-unit circle in the XZ plane. With three workers the angles
    /// are 0, 120 and 240 degrees, giving offsets (2.5,0,0), about (-1.25,0,2.17) and
    /// (-1.25,0,-2.17). A lone worker keeps whatever offset it already had.
    /// </summary>
    public void AssignBuildOffsetToWorkers()
    {
        if (m_CurrentCrew.Count <= 1)
            return;

        float Radius = 2.5f;
        float CurrentAngle = 0;

        float rotationStep = GetRotationStepInDegrees();
        for (int i=0; i<m_CurrentCrew.Count; ++i)
        {
            float RadianAngle = Mathf.Deg2Rad * CurrentAngle;
            float z= Radius*Mathf.Sin(RadianAngle);
            float x= Radius*Mathf.Cos(RadianAngle);
            Vector3 BuildOffset = new Vector3(x, 0, z);
            CurrentAngle += rotationStep;
            m_CurrentCrew[i].SetBuildOffset(BuildOffset);
        }
    }

    public void PrepareTerrain(TerrainPiece terrainPiece, TrackPiece trackPieceToPlaceOnceTerrainIsBuilt)
    {
        Build(terrainPiece);
        // The link is only acted on later, in WorkerIdle, after the terrain's worker finishes, so
        // setting it after Build is fine.
        terrainPiece.TrackPieceToPlaceOnceTerrainIsBuilt = trackPieceToPlaceOnceTerrainIsBuilt;
    }

    // call this function to ask the worker team to build a track piece, or a terrain piece
    public void Build(Piece trackPieceToBuild)
    {
        // List.Add does not check for duplicates, so a piece can be queued more than once.
        m_GenPieceToWorkOn.Add(trackPieceToBuild);
        trackPieceToBuild.Build(0, false);

        // A pass is requested only if some worker is idle; otherwise the new piece waits until
        // WorkerIdle raises the flag.
        foreach (Worker w in m_CurrentCrew)
        {
            if (w.IsIdle())
            {
                ReassignWorkers = true; // since there are new work to do. It will soon start a coroutine someplace
                return;
            }            
        }

    }

    public void ReplacePiece(TerrainPiece tp, TrackPiece trackPieceToPlaceOnceTerrainIsBuilt)
    {
        // IndexOf returns -1 when tp is not queued, and the indexer then throws.
        int idx = m_GenPieceToWorkOn.IndexOf(tp);
        // Reuses the terrain piece's slot, so the track piece keeps its place in the build order.
        m_GenPieceToWorkOn[idx] = trackPieceToPlaceOnceTerrainIsBuilt;
        trackPieceToPlaceOnceTerrainIsBuilt.UnsetUpdateBuildForce();
        m_GameLogic.GetLevel().SwitchTerrainPiece(trackPieceToPlaceOnceTerrainIsBuilt, tp);
    }



    /// <summary>
    /// If the worker was building terrain with a pending track piece, that track piece takes the
    /// terrain's place in the list, the wood bonus is collected and the link is cleared. Otherwise
    /// the worker's piece is removed from the list. In both cases the worker is freed and a new
    /// pass is requested.
    /// </summary>
    public void WorkerIdle(Worker w)
    {
        bool TrackAlreadyBuilt = false;
        Piece pieceToBuild = w.GetPieceToBuild();
        if ((pieceToBuild != null) && (pieceToBuild.IsTerrain()))
        {
            TerrainPiece terrainPiece = ((TerrainPiece)pieceToBuild);

            if (terrainPiece.TrackPieceToPlaceOnceTerrainIsBuilt != null)
            {
                ReplacePiece(terrainPiece, terrainPiece.TrackPieceToPlaceOnceTerrainIsBuilt);

                m_GameLogic.CollectWood(terrainPiece.m_WoodBonus);

                terrainPiece.TrackPieceToPlaceOnceTerrainIsBuilt = null;
                TrackAlreadyBuilt = true;
            }
        }

        // A swapped-in track piece must stay queued so that it still gets built.
        if (TrackAlreadyBuilt == false)
        {
            m_GenPieceToWorkOn.Remove(w.GetPieceToBuild());
        }
        w.SetPieceToBuild(null, TerrainPiece.TerrainType.Default, false);
        ReassignWorkers = true;
        w.Assigned = false;

        // we do not  remove it now.
        // The worker just changed state, it should go to the end of the track, or go back and build something at the start
        // so we shouldn't remove him from the list ..
    }

    /// <summary>
    /// Collects the distinct non-Default build types across the crew, in crew order.
    /// </summary>
    List<TerrainPiece.TerrainType> FindAllOurSpecialists()
    {
        List<TerrainPiece.TerrainType> tlist = new List<TerrainPiece.TerrainType>(4);
        foreach(Worker w in m_CurrentCrew)
        {
            TerrainPiece.TerrainType tp = w.m_CanBuild;
            if (tp != TerrainPiece.TerrainType.Default)
            {
                if (tlist.Contains(tp) == false)
                    tlist.Add(tp);
            }
        }
        return tlist;
    }

    /// <summary>
    /// Return the type of terrain present on a TrackPiece
    /// </summary>
    TerrainPiece.TerrainType GetTerrainTypeOnPiece(Piece p)
    {
        // A terrain piece only carries a usable type when TrackRequiresPrebuild is set; anything
        // else falls back to Default with a warning.
        if (p.IsTrack()==true)
        {
            TrackPiece tp = ((TrackPiece)p);
            return tp.GetTerrainType();
        }
        else
        {
            TerrainPiece tp = ((TerrainPiece)p);
            if (tp.TrackRequiresPrebuild == false)
            {
                Debug.LogWarning("GetTerrainTypeOnPiece unknown piece terrain type");
                return TerrainPiece.TerrainType.Default;
            }
            // pre-track terrains store their spec in the terrain part.
            return tp.m_TerrainType;
        }
    }

    void AssignWorkerToPiece(Worker w, Piece piece, TerrainPiece.TerrainType tp)
    {
        // soundPlayed is reset at the start of each ReassignWorkersFunc, so at most one clip plays
        // per pass, and only if more than five seconds have passed since the last one.
        if ((Time.time > (soundPlayedTime + 5.0f)) && (soundPlayed==false))
        {
            PlayAudioClip(tp);
            soundPlayed = true;
            soundPlayedTime = Time.time;
        }
        w.Assigned = true;
        piece.PrepareWorker(w, tp);
        piece.IncrWorkerAssignedCount();
    }

    /// <summary>
    /// Finds the highest track index among the pieces workers have just built. Does nothing if no
    /// worker just built a track piece or if no transforms come back.
    /// </summary>
    void ReassignWorkersToEndOfTrack(TrackPiece lastValidTrackPiece)
    {
        int MaxTrackPieceIdx = 0;
        bool TrackPieceFound = false;

        //find the piece that has been built the furthest away
        foreach (Worker w in m_CurrentCrew)
        {
            if (w.GetPieceWeHaveJustBuilt() == null)
                continue;

            if (w.GetPieceWeHaveJustBuilt().IsTrack() == false)
                continue;
            TrackPieceFound =true;
            TrackPiece tp    = ((TrackPiece)( w.GetPieceWeHaveJustBuilt()));
            int        tpIdx = m_Track.GetTrackPieceIndex(tp);
            if (tpIdx > MaxTrackPieceIdx)
                MaxTrackPieceIdx = tpIdx;
        }

        if (TrackPieceFound == false)
            return;

        // Passes the index after the furthest one, e.g. 8 when the furthest built piece is at
        // index 7.
        List<Transform> LocalTransformToFollowList = m_Track.ComputeAllTransformToFollowFromTrack(MaxTrackPieceIdx+1); 
        if (LocalTransformToFollowList.Count == 0)
            return;
        float offset = 0.0f;


        // and assign each Transform to follow to one of the workers
        foreach (Worker w in m_CurrentCrew)
        {
            // Offsets grow 0, 0.15, 0.30 and so on, so each worker follows the same path at a
            // different offset.
            w.SetTransformListToFollow(LocalTransformToFollowList, offset);
            offset += 0.15f;
        }
    }

    /// <summary>
    /// Unity runs the body up to the first yield inside StartCoroutine, so the reassignment happens
    /// at once and the coroutine then only waits for the end of the frame.
    /// </summary>
    IEnumerator ReassignWorkersToEndOfTrackCo(bool immediate)
    {
        TrackPiece lastValidTrackPiece = m_GameLogic.GetLastValidTrackPiece();
        if (m_LastValidTrackPiece != lastValidTrackPiece)
        {
            ReassignWorkersToEndOfTrack(lastValidTrackPiece);
        }

        yield return new WaitForEndOfFrame();
    }

    public void ReassignWorkersToEndOfTrack(bool immediate)
    {
        // Stop's StopAllCoroutines ends any of these coroutines that are still waiting.
        StartCoroutine(ReassignWorkersToEndOfTrackCo(immediate));
    }

    /// <summary>
    /// A piece takes every ready, unassigned worker able to build its type, so several workers can
    /// share one piece. Default pieces let the walk go on, but the first piece with a specific type
    /// ends the pass. For example, with the list [default A, special B, default C], A gets the
    /// matching free workers, B gets the remaining matching ones, and C is not visited in this
    /// pass.
    /// </summary>
    void ReassignWorkersFunc()
    {
        soundPlayed = false;

        foreach (Piece p in m_GenPieceToWorkOn)
        {
            TerrainPiece.TerrainType pT = GetTerrainTypeOnPiece(p);

            foreach (Worker w in m_CurrentCrew)
            {
                if (w.Assigned == false)
                {
                    if (w.IsReadyToBuild() && w.CanBuild(pT))
                    {
                        AssignWorkerToPiece(w, p, pT);
                    }
                }
            }
            if (pT != TerrainPiece.TerrainType.Default)
                break;
        }
    }
    
    bool m_ReassignWorkersToEndOfTrackWhenBuildDone;

    void Update()
    {

        // Checked every frame, whether or not a reassignment was requested.
        if (canWinGame == true)
        {
            if (m_GenPieceToWorkOn.Count == 0)
            {
                m_Track.EndGame();
                canWinGame = false;
            }
        }


        if (ReassignWorkers == true)
        {
            if (m_GenPieceToWorkOn.Count > 0)
            {
                ReassignWorkersFunc();

                m_CanReassignWorkersToEndOfTrack = true;
            }
            else
            {
                // Runs only on the first pass that finds the list empty after work was queued.
                if (m_CanReassignWorkersToEndOfTrack == true)
                {
                    m_CanReassignWorkersToEndOfTrack = false;
                    ReassignWorkersToEndOfTrack(true);
                }
            }

            ReassignWorkers = false;
        }
    }

    /// <summary>
    /// Default is buildable by any crew; other types need a worker whose m_CanBuild matches. Types
    /// are added as workers join and never removed.
    /// </summary>
    public bool CanBuildOnTerrainType(TerrainPiece.TerrainType a_TerrainType)
    {
        if (a_TerrainType == TerrainPiece.TerrainType.Default)
            return true;

        return (m_SuppTerrainTypeList.Contains(a_TerrainType));
    }

    public bool CanBuildNewTrack()
    {
        // With the default limit of 4, three queued pieces give true and four give false.
        return (m_GenPieceToWorkOn.Count < m_TrackPieceInConstructionMaxCount);
    }

    public void PrepareToWinGame()
    {
        canWinGame = true;
    }

    public void Stop()
    {
        foreach (Worker w in m_CurrentCrew)
        {
            w.Stop();
        }

        StopAllCoroutines();
    }

    /// <summary>
    /// Spreads build force across the whole crew, e.g. each of three workers gets 1/3.
    /// </summary>
    public void AddExtraWorker(Worker w, bool initTransform)
    {
        LocalAddExtraWorker(w, initTransform);
        m_BuildForceMultiplier     = 1.0f / m_CurrentCrew.Count;
        foreach (Worker cw in m_CurrentCrew)
        {
            cw.SetBuildForceMultiplier(m_BuildForceMultiplier);
        }
    }

    void LocalAddExtraWorker(Worker w, bool initTransform)
    {
        w.m_Speed *= m_SpeedMultiplier; 

        if (initTransform == true)
        {
            // Depends on m_Track having been set by Init.
            m_Track.GetLastTrackPiece().InitWorkerTransform(w);
        }
        m_CurrentCrew.Add(w);
        w.SetWorkerTeam(this);

        // The worker is added to the crew before its offsets are recomputed, so the circle spacing
        // includes it.
        w.Unparent();

        if (m_SuppTerrainTypeList.Contains(w.m_CanBuild) == false)
        {
            m_SuppTerrainTypeList.Add(w.m_CanBuild);
        }

        ReassignWorkers = true;
        AssignBuildOffsetToWorkers();
    }

    public void AddSpecialist(Worker a_CurrentlySelectedSpecialistPrefab)
    {
        if (a_CurrentlySelectedSpecialistPrefab != null)
        {
            m_WorkerCrewPrefabList.Add(a_CurrentlySelectedSpecialistPrefab);
        }
    }

    public void Clear()
    {
        m_WorkerCrewPrefabList.Clear();
    }

    public Worker GetSpecialist()
    {
        // Returns the most recently added worker, or null when the crew is empty.
        if (m_CurrentCrew == null || m_CurrentCrew.Count == 0) return null;
        return m_CurrentCrew[m_CurrentCrew.Count-1];
    }

    public void BoostWorkerCrew(float multiplier)
    {
        BoostWorkerCrew(multiplier, multiplier);
    }

    /// <summary>
    /// Multiplies the current values, so applying 2 and then 0.5 restores them, up to float
    /// rounding.
    /// </summary>
    public void BoostWorkerCrew(float speedMult, float buildForceMult)
    {
        foreach (Worker w in m_CurrentCrew)
        {
            w.m_BuildForce *= buildForceMult;
            w.m_Speed      *= speedMult;
        }
    }

    public void ReassignWorkersToEndOfTrackWhenBuildDone()
    {
        m_ReassignWorkersToEndOfTrackWhenBuildDone = true;
    }

    /// <summary>
    /// Acts only once after ReassignWorkersToEndOfTrackWhenBuildDone; the first piece finished
    /// after that call sends the crew to the track end and clears the flag.
    /// </summary>
    public void FinishedBuilding(Piece a_Piece)
    {
        if (m_ReassignWorkersToEndOfTrackWhenBuildDone)
        {
            ReassignWorkersToEndOfTrack(true);
            m_ReassignWorkersToEndOfTrackWhenBuildDone = false;
        }
    }

    /// <summary>
    /// Does the same as SetWorkersState with GoToEndOfTrack; the work list and the Assigned flags
    /// are left unchanged.
    /// </summary>
    public void AskWorkersToGoAtTheEndOfTheTrack()
    {
        foreach (Worker w in m_CurrentCrew)
        {
            w.UnSetPieceToBuild();
            w.ResetBuildForce();
            w.SetState(Worker.State.GoToEndOfTrack);
        }    
    }

    public void SetWorkersState(Worker.State state)
    {
        foreach (Worker w in m_CurrentCrew)
        {
            w.UnSetPieceToBuild();
            w.ResetBuildForce(); 
            w.SetState(state);
        }
    }

    /// <summary>
    /// All workers are sent to the same position, without the build-circle offsets.
    /// </summary>
    public void MoveToTransform(Transform a_MoveWorkerToTransform)
    {
        foreach (Worker w in m_CurrentCrew)
        {
            w.UnSetPieceToBuild();
            w.ResetBuildForce(); 
            w.SetSpecificPositionToGoTo(a_MoveWorkerToTransform.position);
            w.SetState(Worker.State.GoToSpecificPosition);
        }      
    }

}
