using UnityEngine;
using System.Collections.Generic;

public class
Track: MonoBehaviour
{
	GameLogic m_GameLogic;
	
	bool m_WinGame = false;
    public bool WinGame() { return m_WinGame; }
    public void SetWinGame() { m_WinGame = true; }

	public GameObject m_EndOfTrackColliderPrefab;
	GameObject m_EndOfTrackColliderGO;

	// This var is used because TrackPieces have a value "CanBeRewind"
	// which shows if it's possible or not to Rewind, but this variable
	// doesn't take into account the case where the track is blocked before
	// reaching the TrackPiece where a "CanBeRewind" var is at false !
	// In this case the train shows the "No more Rewind possible" message
	// although it is still possible to rewind ! (but the "minimum rewind" 
	// track piece hasn't been reached
	// So : This var MUST be initialized every time a "TrackPiece::CanBeRewind"
	// var is set to false
	int m_LastValidTrackPieceIndex = 0;
	
	PathFollowerHandler m_PathFollowerHandler = null;
	TrackPiece currentDynamicTrack = null;
	
	bool m_RadioIconHasBeenDisabled = false;
	
	bool m_AskWorkersToGoAtTheEndOfTheTrack = false;
	
	public int m_BuildStatsCount = 4;
	public float m_AvgSpeedComputationFactorWhenNotBuilding = 2;
	
	float m_AverageBuildSpeed = 0.0f;
	public float GetAverageBuildSpeed() { return m_AverageBuildSpeed; }
	
	// See how it's used in Train.cs
	// to minimize CPU required to have smooth framerate
	private bool m_CanUpdate = false;
	public bool CanUpdate { set { m_CanUpdate = value; } }

    List<TrackPiece>
    m_ConnectedTrackInfoList = new List<TrackPiece>(32);

    List<TrackPiece>
    m_UnconnectedTrackPieceList = new List<TrackPiece>(32);

    bool building = false;
    float TT;

    struct BuildStats
    {
        public float	time;
        public float	dt;
        public float	dist;
		public bool 	valid;
    };

    BuildStats[] buildStats;
    int currBuildStats;

    /// <summary>
    /// Advances the ring slot, wrapping to 0 at the end so the oldest sample is overwritten next.
    /// </summary>
    void NextBuildStats()
    {
        currBuildStats ++;
        if (currBuildStats == buildStats.Length) {
            currBuildStats = 0;
        }
    }

	/// <summary>
	/// Writes into the current slot without advancing; UpdateBuildingTrack relies on this to
	/// overwrite the same slot on each call until the build finishes.
	/// </summary>
	void AddBuildStats(float time, float dt, float dist)
	{
		buildStats[currBuildStats].time = time;
		buildStats[currBuildStats].dt = dt;
		buildStats[currBuildStats].dist = dist;
		buildStats[currBuildStats].valid = true;
	}

    float ComputeAverageBuildSpeed()
    {
        float lastValidTime = 0.0f;
        float sumDt = 0.0f;
        float sumDist = 0.0f;

        foreach (BuildStats b in buildStats) {
            if (b.valid) {
                sumDt += b.dt;
                sumDist += b.dist;
                lastValidTime = Mathf.Max(lastValidTime, b.time);
            }
        }
        if (!building) {
            // While idle, the time since the last sample is added to sumDt scaled by the factor,
            // so the average decays. Example: 20 units over 4 s, idle 3 s with factor 2, gives 20
            // / (4 + 6) = 2.
            sumDt += (Time.time - lastValidTime) * m_AvgSpeedComputationFactorWhenNotBuilding;
        }
        // With no valid samples and while building, sumDt is 0 and the speed is 0 rather than a
        // division by zero.
        return (sumDt > 0) ? (sumDist / sumDt) : 0.0f;
    }

    void InitBuildStats()
    {
        // The ring holds twice m_BuildStatsCount samples, since each build writes a start sample
        // (dist 0) and a finish sample.
        buildStats = new BuildStats[m_BuildStatsCount * 2];
		for (int i = 0; i < buildStats.Length; i++) {
			buildStats[i].valid = false;
		}
    }
	
	public TrackPiece GetLastTrackPiece()
	{
		return GetPiece(m_ConnectedTrackInfoList.Count - 1);
	}
	public TrackPiece GetSecondToLastTrackPiece()
	{
		return GetPiece(m_ConnectedTrackInfoList.Count - 2);
	}
	/// <summary>
	/// Moves the cached index forward past pieces whose build is done, stopping at the last
	/// connected piece. The index only grows here, so after removals it must be reset by the
	/// callers.
	/// </summary>
	public TrackPiece GetLastValidTrackPiece()
	{
		TrackPiece tp = GetPiece(m_LastValidTrackPieceIndex);
		if (tp.IsBuildDone()
		 && m_LastValidTrackPieceIndex+1 < m_ConnectedTrackInfoList.Count)
		{
			m_LastValidTrackPieceIndex++;
			return GetLastValidTrackPiece();
		}

		return tp;
	}
	public bool GetLastValidTrackPieceIsGameplayPlaced()
	{
		return GetLastValidTrackPiece().IsGamePlayPlacedTrack();
	}
	
	public TrackPiece GetPiece(int curTrackIndex)
	{
		// Only the upper bound is checked; a negative index, as from GetSecondToLastTrackPiece on
		// a one-piece track, still reaches the list indexer.
		if (curTrackIndex >= m_ConnectedTrackInfoList.Count)
		{
			return null;
		}
		return m_ConnectedTrackInfoList[curTrackIndex];
	}
	public int GetCount()
	{
		return m_ConnectedTrackInfoList.Count;
	}
	
	
	public void InitTrainAndCarriages(Train a_Train, int startTrackOffset)
	{	
		// The train has 2 executions of Start() because its PathFollower()
		// is dynamic and so the Start() is called once ...
		a_Train.SetTrainAndCarriagesPositionForPathFollowerHandlerInit();
		// ... and after forcing PathFollower positions and related
		// we can call the Start() function now
		
		m_PathFollowerHandler.m_MasterGO = a_Train.gameObject;
		m_PathFollowerHandler.m_SlaveGOList = a_Train.GetCarriageListAsGameObjects();
		m_PathFollowerHandler.SetCurrentPathListIndex(startTrackOffset);
		m_PathFollowerHandler.Init();
		// Find Train and Carriages PathFollowerHandler Components
		// linked to the new PathFollowerHandler
		// because they CAN NOT HAVE BEEN FOUND BEFORE because the 
		// PathFollower component of theirs does not exist yet !
		// It is possible because we dynamically created the train transforms
		// (in TrainManager actually)
		a_Train.FindAllPathFollower2Components();
		
		m_PathFollowerHandler.EndInit();
		
		a_Train.SetCurrentSpeed(0.0f);
		a_Train.SetSkipUpdate(true);
	}
	
	// This function is called once a carriage has reached the end of its path
	void OnCarriageReachedEndOfPathDelegate(bool rewind, PathFollower2 PF)
	{
		// The carriage's current path index matches the connected list, because AddConnectedTrack
		// adds to both lists in the same order.
		TrackPiece theTrackPiece = GetPiece(PF.m_CurrentPathListIndex);

		theTrackPiece.HasBeenUsedByTrain = true; // Used to see if a track can be removed or not by the rewind action
		
		PF.CarriageOwner.PrepareMove(theTrackPiece);

        m_GameLogic.HasReachedTrackPiece(theTrackPiece);
		
		// Time Radio Specific testing
		if (m_GameLogic.GetTrainType() == Train.TrainType.Radio)
		{
				// Check if the track piece belongs to a movable track
				bool HaveToBeLocked = false;
				GameObject parentGO = theTrackPiece.gameObject.GetParent();
				if (parentGO)
				{
					TrackSwitcher trackSwitcher = parentGO.GetComponent<TrackSwitcher>();
					if (trackSwitcher)
					{
						HaveToBeLocked = true;
					}
		
				}
                SwitchableBridgeTrack trackSwitcher1 = theTrackPiece.gameObject.GetComponent<SwitchableBridgeTrack>();
                if (trackSwitcher1)
                {
                    HaveToBeLocked = true;
                }

				
				if (HaveToBeLocked)
				{
					// Lock the first part of the train until the end of the train reaches the track
					if (PF.CarriageOwner.IsFirstCarriage())
					{
						theTrackPiece.CurrentlyUsedByTrain = true;
						currentDynamicTrack = theTrackPiece;
					}
				}
				else
				{
					// Unlock the end track when the last part of the train arrives on the next track
					if (PF.CarriageOwner.IsLastCarriage()
						&& currentDynamicTrack != null && 
						currentDynamicTrack.CurrentlyUsedByTrain)
					{
						currentDynamicTrack.CurrentlyUsedByTrain = false;
						currentDynamicTrack = null;
					}
				}
		}
	}
	
	public void Awake()
	{
		m_PathFollowerHandler = gameObject.AddComponent<PathFollowerHandler>();
		m_PathFollowerHandler.m_OnReachedEndOfPathDelegate = OnCarriageReachedEndOfPathDelegate;
		
		m_GameLogic = gameObject.GetSafeComponent<GameLogic>();

        InitBuildStats();

		m_EndOfTrackColliderGO = (GameObject)Instantiate(m_EndOfTrackColliderPrefab);
		m_EndOfTrackColliderGO.GetComponent<EndOfTrackCollider>().SetGameLogic(m_GameLogic);
	}

	// Check if a TrackPiece is in the IsolatedTrackPiece
	// It could be connected to this new TrackPiece
	// and so should be moved to the ConnectedTrackInfo list if so !
	public TrackPiece
    CheckIsolatedTrackPieces(TrackPiece newTP, out TrackPiece.ConnectionType ct)
	{
        ct = TrackPiece.ConnectionType.None;
		// Check IsolatedTrackInfo
        foreach (TrackPiece tp in m_UnconnectedTrackPieceList)
		{
            // Pieces flagged as not connectable are skipped even if their geometry would match.
            if (!tp.m_TrackCanBeConnected)
                continue;
            
            ct = newTP.CanBeConnectedTo(tp);
            if (ct != TrackPiece.ConnectionType.None)
                return tp;
		}
        return null;
	}
	
	// This function checks if this trackpiece has already been added
	private
    bool TrackPieceAlreadyConnected(TrackPiece TP)
    {
        foreach (TrackPiece ctp in m_ConnectedTrackInfoList)
        {
            if (TP == ctp) // Already present !!
            {
                return true;
            }
        }
        return false;
    }
	
	// If the track is currently in the trackpiece info disconnected
	// (because it has not been connected ...)
	// then remove it
	// If it is currently connected, then remove all the track pieces
	// until the tp one
	public void
    RemoveTrackPiece(TrackPiece tp)
    {
        if (m_UnconnectedTrackPieceList.Contains(tp))
        {
            m_UnconnectedTrackPieceList.Remove(tp);
        }   
        // Now it becomes more difficult. The trackPiece is connected.
        // Remove all the following TrackPieces
        // and have them inserted back in the
        // UnConnected track piece list
        else if (TrackPieceAlreadyConnected(tp))
        {
            int tpIndex = -1;
            for (int i = 0; i < m_ConnectedTrackInfoList.Count; i++)
            {
                if (m_ConnectedTrackInfoList[i] == tp)
                {
                    tpIndex = i;
                    break;
                }
            }
            
            if (tpIndex == -1)
                return;

            // remove all following track pieces
            for (int i = tpIndex + 1; i < m_ConnectedTrackInfoList.Count; i++)
            {
                m_UnconnectedTrackPieceList.Add(m_ConnectedTrackInfoList[i]);
            }
            // the after part should be removed from the passed index !
            m_ConnectedTrackInfoList.RemoveRange(tpIndex, m_ConnectedTrackInfoList.Count - tpIndex);
            m_LastValidTrackPieceIndex = Mathf.Min(m_LastValidTrackPieceIndex, m_ConnectedTrackInfoList.Count - 1);

        }
    }
	
	private void AddConnectedTrack(TrackPiece tp)
	{
        // Set TrackPiece Connectivity
		m_ConnectedTrackInfoList.Add(tp);
		tp.SetIsConnected(true);
		
		// Set ConnectedGameObject to PathFollower
		m_PathFollowerHandler.m_PathLists.Add(tp.m_PathList);

        // Remove endoftrack collider automatically from GameLogic
        m_GameLogic.RemoveEndOfTrackIfNeeded();
    }
	
	public void InitConnectedTrackInfoList(TrackPiece tp)
	{
        tp.SetTrack(this);
        AddConnectedTrack(tp);
        tp.StartTrack = true;
	}

    public void AddIsolatedTrackPiece(TrackPiece tp, bool a_CallConnectIsolatedTrackPiecesOnceBuildDone)
    {
        AddIsolatedTrackPiece(tp, true, a_CallConnectIsolatedTrackPiecesOnceBuildDone);
    }
    
    public void AddIsolatedTrackPiece(TrackPiece tp, bool checkStartTrack, bool a_CallConnectIsolatedTrackPiecesOnceBuildDone)
	{
		// This is reset here and set only by ConnectIsolatedTrackPieces, so workers are reassigned
		// only when isolated pieces were joined during this call.
		m_AskWorkersToGoAtTheEndOfTheTrack = false;
		
        tp.SetTrack(this);
        // Assumes at least one connected piece, normally the start track set by
        // InitConnectedTrackInfoList.
        TrackPiece ctp = GetLastTrackPiece();
        TrackPiece.ConnectionType ct = ctp.CanBeConnectedTo(tp);
        if (ct != TrackPiece.ConnectionType.None)
        {
            if (ct == TrackPiece.ConnectionType.Inverted)
            {
                tp.InvertPath(true);
            }
            AddConnectedTrack(tp);

            // This either chains isolated pieces now or defers the chaining until this piece's
            // build is done.
            if (!a_CallConnectIsolatedTrackPiecesOnceBuildDone)
            {
                ConnectIsolatedTrackPieces(tp);
            }
            else
            {
                tp.CallConnectIsolatedTrackPiecesOnceBuildDone();
            }
        }
        else
        {
            // The track can be connected but with the last track !
            // that's differermt !
            // The last track could not have be recognized as the 
            // LastTrack but as the StartTrack !
            // Invert it can be connected to !
            if (checkStartTrack && ctp.StartTrack)
            {
				int trackCountBeforeReconnect = m_ConnectedTrackInfoList.Count;
                ctp.InvertPath(true);
                AddIsolatedTrackPiece(tp, false, a_CallConnectIsolatedTrackPiecesOnceBuildDone);
				// if AddIsolatedTrackPiece succeeded, we don't do nothing because
				// the track now has been inverted !
				// However if not we have to invert the old track back ...
				if (m_ConnectedTrackInfoList.Count == trackCountBeforeReconnect)
				{
					ctp.UnInvertPath(true);
				}
            }
            else
            {
                m_UnconnectedTrackPieceList.Add(tp);
            }
        }

		// Rebalance workers in case the EndOfTrack has moved
		if (m_AskWorkersToGoAtTheEndOfTheTrack)
		{
			m_GameLogic.ReassignWorkersToEndOfTrackWhenBuildDone();
		}
    }
    
    // Return the index of the track piece (if already in)
    public int FindConnectedTrackPiece(TrackPiece tp)
    {
        for (int i = 0; i < m_ConnectedTrackInfoList.Count; i++)
        {
            if (m_ConnectedTrackInfoList[i] == tp)
                return i;
        }
        return -1;
    }
    
    // This function removes the track piece and all the following ones
    public void RemoveConnectedTrackPiece(TrackPiece tp)
    {
		// Pieces the train has already reached stay, so the path behind the train is never cut.
		if (tp.HasBeenUsedByTrain)
		{
			// We can't remove the trackpiece if the train has
			// already been there !
			return;
		}

        int tpIndex = FindConnectedTrackPiece(tp);
        if (tpIndex == -1)
            return;
        
        // remove all following tracks and put them in a separated unconnected track info list
        for (int i = m_ConnectedTrackInfoList.Count - 1; i >= tpIndex; i--)
        {
            m_UnconnectedTrackPieceList.Add(m_ConnectedTrackInfoList[i]);
            m_ConnectedTrackInfoList.RemoveAt(i);
        }
		// Reset because GetLastValidTrackPiece only moves this index forward.
		m_LastValidTrackPieceIndex = m_ConnectedTrackInfoList.Count - 1;
    }
	
    public void ConnectIsolatedTrackPieces()
    {
        TrackPiece lastTP = GetLastTrackPiece();
        ConnectIsolatedTrackPieces(lastTP);
    }
    
    public void ConnectIsolatedTrackPieces(TrackPiece lastTP)
    {
        bool CallConnectIsolatedTrackPiecesOnceBuildDone = false;
        
        TrackPiece.ConnectionType lastCT;
        TrackPiece theTP = CheckIsolatedTrackPieces(lastTP, out lastCT);
        // Chains greedily: each piece joined becomes the end that the next isolated piece is
        // tested against, until none fits.
        while (theTP != null)
        {
            CallConnectIsolatedTrackPiecesOnceBuildDone = true;  
            
			m_AskWorkersToGoAtTheEndOfTheTrack = true; // ReassignWorkersToEndOfTrackWhenBuildDone
            // Remove the trackpiece from the unconnected list
            m_UnconnectedTrackPieceList.Remove(theTP);
            
            if (lastCT == TrackPiece.ConnectionType.Inverted)
            {
                theTP.InvertPath(true);
            }
            
            AddConnectedTrack(theTP); // Re-add it to the connected one
            
            if (theTP.WinGame)
            {
                m_GameLogic.PrepareToWinGame();
            }
            
            TrackPiece theNewTpToConnect = theTP;

            theTP = CheckIsolatedTrackPieces(theNewTpToConnect, out lastCT);
        }
    }

	void OnDrawGizmos()
	{
		if (!m_CanUpdate) return;
		if (!m_GameLogic.m_DebugDisplay) return;
		
		foreach (TrackPiece tp in m_ConnectedTrackInfoList)
		{
			Gizmos.color = Color.blue;
			
			Vector3 p = Vector3.zero;
			int i = 0;
			foreach (Transform t in tp.m_PathList.m_TransformList)
			{
				Vector3 v = t.position + i * t.up * 2;
				Gizmos.DrawWireSphere(v, 0.5f);
				// The first point has no predecessor, so lines start from the second point; each
				// point is raised by i * 2 along up so that overlapping paths stay apart.
				if (i++ != 0)
				{
					Gizmos.DrawLine(p, v);
				}
				p = v;
			}
			
			if (tp.CurrentlyUsedByTrain)
			{
				Gizmos.color = Color.green;
				Gizmos.DrawWireSphere(tp.transform.position, 7);
			}
			
			if (!tp.IsGamePlayPlacedTrack()) // it's white
			{
				Gizmos.color = Color.white;
				Gizmos.DrawWireSphere(tp.transform.position, 6);
			}
			
			
			if (!tp.CanBeRewind())
			{
				Gizmos.color = Color.red;
				Gizmos.DrawWireSphere(tp.transform.position, 5);
			}
		}
		
		foreach (TrackPiece tp in m_UnconnectedTrackPieceList)
		{
			Gizmos.color = Color.red;
			
			Vector3 p = Vector3.zero;
			int i = 0;
			foreach (Transform t in tp.m_PathList.m_TransformList)
			{
				Vector3 v = t.position + i * t.up * 2;
				Gizmos.DrawWireSphere(v, 0.5f);
				if (i++ != 0)
				{
					Gizmos.DrawLine(p, v);
				}
				p = v;
			}
			
			if (tp.CurrentlyUsedByTrain)
			{
				Gizmos.color = Color.magenta;
				Gizmos.DrawWireSphere(tp.transform.position, 7);
			}
			
			if (!tp.IsGamePlayPlacedTrack()) // it's white
			{
				Gizmos.color = Color.white;
				Gizmos.DrawWireSphere(tp.transform.position, 6);
			}
		}
	
		// The end-of-track and end-of-train markers are drawn only when more than one piece is
		// connected.
		if (m_ConnectedTrackInfoList.Count > 1)
		{
			Gizmos.color = Color.cyan;
			Gizmos.DrawWireSphere(GetEndOfTrackPosition(), 1);
			
			
			Transform endOfTrain = m_GameLogic.GetEndOfTrainTransform();
			Gizmos.color = Color.black;
			Gizmos.DrawWireSphere(endOfTrain.position, 1);
		}
	}
	
	
	// Fixed update should only be used to compute things
	// UI Display will be handled in Update() or whataver.
    void FixedUpdate()
    {
		if (!m_CanUpdate) return;
		
        TrackPiece tp = GetLastTrackPiece();
		Vector3 p = tp.GetEndOfTrackPosition();
		m_AverageBuildSpeed = ComputeAverageBuildSpeed();
		
		// The end of track gameobject is set here
		m_EndOfTrackColliderGO.transform.position = GetEndOfTrackPosition();
    }
    
    public void EndGame()
    {
        m_GameLogic.EndGame();
        
        m_WinGame = false;
    }
    
    public int GetTrackLength()
    {
        return m_ConnectedTrackInfoList.Count;
    }

    // Always return a position of a track if a track is present.
    // If not. Don't think we can call this function after starting the game ...
    public Vector3 GetEndOfTrackPosition()
    {
        TrackPiece tp = GetLastValidTrackPiece();
        return tp.GetEndOfTrackPosition();
    }
    
    public Quaternion GetEndOfTrackRotation()
    {
        TrackPiece tp = GetLastValidTrackPiece();
        return tp.GetEndOfTrackRotation();
    }

    public float ComputeRealTrackLengthFrom(int curTrackIndex, Vector3 pos)
    {
		float realLength = 0.0f;
		
		// First case : Give the current trackpiece distance to the train
		// because the train is already in a trackpiece !
		// Otherwise, we have to compute the distance between the train and the end of the trackpiece
		// given
		realLength += Vector3.Distance(GetPiece(curTrackIndex).GetPathEnd(), pos);
		
		for (int i = curTrackIndex+1; i < m_ConnectedTrackInfoList.Count; i++)
		{
			TrackPiece tp = GetPiece(i);
			// If all the information about the track we want is not available, we have to stop ...
			realLength += tp.ComputeTrackLength();
			// A piece that is still being built is counted, but nothing after it is.
			if (! tp.IsBuildDone())
			{
				return realLength;
			}
		}
		
        return realLength;
    }
	
    public void StartedBuildingTrack(TrackPiece tp)
    {
        m_LastTrackWeHaveBuilt = tp;
        // Time since the previous build finished (TT) goes into its own sample with zero distance,
        // so idle gaps between builds lower the average speed.
        float dt = Time.time - TT;
        TT = Time.time;
        AddBuildStats(Time.time, dt, 0.0f);
        NextBuildStats();
		
		GameObject go = (GameObject)Instantiate(tp.m_OnBuildParticleEffectToPlay);
		
		// Add to the endoftrack pool so that the particle destroys itself at
		// the correct time
		go.transform.parent = m_EndOfTrackColliderGO.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
    }

    public void UpdateBuildingTrack(TrackPiece tp)
    {
        float dt = Time.time - TT;
        float tplength = tp.ComputeTrackLength();
        building = true;

        // Overwrites the current slot on every call; dt grows from TT, so the slot always holds
        // the full build time so far.
        AddBuildStats(Time.time, dt, tplength);
    }

    public void FinishedBuildingTrack(TrackPiece tp)
    {
        UpdateBuildingTrack(tp);
        // Advances only after the final update so that the finished build keeps its slot.
        NextBuildStats();

        building = false;
        // Restarts the idle clock so the next StartedBuildingTrack measures the gap from this
        // finish.
        TT = Time.time;

        m_GameLogic.HaveJustFinishedBuildingTrack(tp);
    }

    // GameLogic stores also the "latest track we have built"
    // BUT : it can be "replaced" by a gameplay placed track in between where
    // we don't have to worry !
    // ALWAYS return TRACK THAT HAVE BEEN BUILD BY WORKERS AND NO OTHER ONE
    TrackPiece m_LastTrackWeHaveBuilt = null;

    public Vector3 GetLastTrackWeHaveBuiltEndOfTrackPosition()
    {
        return m_LastTrackWeHaveBuilt.GetEndOfTrackPosition();
    }
	// It would be better to remove this method because it's arbitrary to know that
	// the latest track that the workers have built is exactly the end of the track
	// HOWEVER THIS IS THE ONLY WAY TO KNOW THAT THE LATEST TRACK THE WORKERS HAVE BUILT !
    public Transform GetLastTrackWeHaveBuiltEndOfTrackTransform()
    {
        return m_LastTrackWeHaveBuilt.transform;
    }

    public TrackPiece GetLastTrackWeHaveBuilt()
    {
        return m_LastTrackWeHaveBuilt;
    }

    public bool IsLastTrackWeHaveBuiltValid()
    {
        // We don't want that people can move this trackpiece and place another one behind (trolling)
        // which will keep the workers going at the back of the track ...
        // So we decide that we will return the latest trackpiece the workers have built
        // ONLY if it's not It has not been built yet ...
        if (m_LastTrackWeHaveBuilt == null)
            return false;
        // A piece whose build is done no longer counts, so workers are not held at a piece that
        // was moved behind the track.
        if (m_LastTrackWeHaveBuilt.IsBuildDone())
            return false;

        return true;
    }


    public int GetTrackPieceIndex(TrackPiece tp)
    {
        for (int i = 0; i < m_ConnectedTrackInfoList.Count; i++)
        {
            if (m_ConnectedTrackInfoList[i] == tp)
            {
                return i;
            }
        }

        Debug.LogWarning("TrackPiece " + ((tp != null) ? tp.name : "NULL") + " not found ! Something's wrong !");
        return -1;
    }
	
    public List<Transform>
    ComputeAllTransformToFollowFromTrack(int tpIndex)
    {
        int i = 0;
        List<Transform> allTransform = new List<Transform>(8);

        if (tpIndex != -1)
        {
            for (i = tpIndex; i < m_ConnectedTrackInfoList.Count; i++)
            {
                // Collects path transforms only up to the first unfinished piece, because the
                // train cannot run beyond it.
                if (!m_ConnectedTrackInfoList[i].IsBuildDone())
                {
                    break;
                }
                else
                { // Fill the list :
                    m_ConnectedTrackInfoList[i].FillFromPath(ref allTransform);
                }
            }
        }
        return allTransform;
    }
	
	// Called by Train
	public bool Rewind()
	{
		// Assumes the track is not empty.
		TrackPiece tp = m_ConnectedTrackInfoList[m_ConnectedTrackInfoList.Count-1];
		if (!tp.CanBeRewind())
		{
			return false;
		}
		
		m_GameLogic.AskWorkersToGoAtTheEndOfTheTrack();
		
		// Conclusion => It's easier to suppress the track piece now :
		// removes the trackpiece from the list
		m_ConnectedTrackInfoList.RemoveAt(m_ConnectedTrackInfoList.Count-1);
		// Kept in step with the removed last piece so the cached index does not point past the
		// end.
		m_LastValidTrackPieceIndex--;
		tp.GetParentTerrainPiece().m_CanHaveTrack = true;

		if (tp.IsGamePlayPlacedTrack() == true)
		{
        	tp.GetParentTerrainPiece().m_ChildTrackPiece = null;
			tp.DestroyInstTrackUI();
			Object.Destroy(tp.gameObject);
		}
		else
		{
			// Put it back in the UnconnectedTrackPieceList
			m_UnconnectedTrackPieceList.Add(tp);
			
			// Rewind again if the piece of track was not a gameplay track
			// We must do that because it avoids the bug where when the gameplay track pieces
			// are present at the end of the track, the rewind has to rewind a lot before he can reach the track !
			Rewind();
		}
		
		// After the removal, true means the new last piece blocks any further rewind.
		tp = m_ConnectedTrackInfoList[m_ConnectedTrackInfoList.Count-1];
		if (!tp.CanBeRewind())
		{
			m_GameLogic.ShowRewindIcon(false);
			return true; // The track is over !
		}

		return false;
	}
	
	public void SetStopOnCurrentPathListIndexWhileRewind(int i)
	{
		m_PathFollowerHandler.m_StopOnCurrentPathListIndexWhileRewind = i;
		m_PathFollowerHandler.m_OnReachedCurrentPathListIndexWhileRewind = m_GameLogic.FinishRewind;
	}
	
	// Count the GamePlay placed tracks that are present at the end
	public int GetLastValidTrackIndexForRewind()
	{
		// remove the end count
		int trackLength = GetTrackLength()-1;
		// Walks back past pieces that were not placed by gameplay; this assumes such a piece
		// exists, or the index goes below 0.
		while (m_ConnectedTrackInfoList[trackLength].IsGamePlayPlacedTrack() == false)
		{
			// Nothing to do here : skip the count !
			trackLength--;
		}
		
		return trackLength;
	}
}
