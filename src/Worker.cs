/*
 * Drives one worker as a small state machine that FixedUpdate advances once per physics step.
 * Movement states use CheckPosition and Move to step toward a point, then switch to a building
 * state. Building states call Piece.Build each step with GetBuildForce until the piece is done,
 * then fall into AskForAJob, which notifies the WorkerTeam and parks the worker in WaitingForAJob.
 * The public setters choose the piece, target or waypoint list. A child pivot is tweened with
 * HOTween to apply or remove a visual build offset.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class Worker : MonoBehaviour 
{
	/// <summary>
	/// Pairs a resource count with a coin cost; being serializable lets m_ResourcePurchaseOption be
	/// edited as a list in the inspector.
	/// </summary>
	[System.Serializable]
	public class ResourcePurchaseOption
	{
		public int m_HowManyResources;
		public int m_HowManyCoins;
	}
	/// <summary>
	/// FixedUpdate has no case for Happy, Sad or None, so a worker in one of those states does
	/// nothing per step.
	/// </summary>
	public enum State
	{
		AskForAJob,
		WaitingForAJob,

		FollowTransforms,
		BuildAndFollowEndOfTrack,
		PreparingTerrain,
		GoToSpecificPositionBeforePreparingTerrain,

		GoToEndOfTrack,
		GoToSpecificPosition,

		JobDone,
		
		Happy,
		Sad,

		None
	}

	/// <summary>
	/// Unity stores serialized enum fields as integers, so inserting or removing an entry here
	/// shifts the meaning of saved m_WorkerType values.
	/// </summary>
	public enum WorkerType
	{
		Layman,
		DEPRECATED_SuperLayman,
		BridgeBuilder,
		BridgeBuilderExpert,
		Lumberjack,
		ChainsawLumberjack,
		DemoMan,
		DemoExpert,
		Tunneller,
		TunnellerExpert
	};

	public WorkerType m_WorkerType;

	public int m_ResourceGivenWhenUnlocked = 3;

	/// <summary>
	/// The one non-track terrain type this worker may work on; CanBuild accepts Track regardless of
	/// this value.
	/// </summary>
	public TerrainPiece.TerrainType m_CanBuild;

	/// <summary>
	/// Starting at None means the SetState call in Start differs from the current state, so the
	/// animator is told about WaitingForAJob.
	/// </summary>
	State m_State = State.None;

	public float m_Speed = 0.1f;
	/// <summary>
	/// Force used for non-track pieces; m_SavedBuildForce is its snapshot, taken in Awake and
	/// SetBuildForce and restored by ResetBuildForce.
	/// </summary>
	public float m_BuildForce = 10;
	public float m_DefaultBuildForce = 10;
	public float m_BuildForceDecrement = 5;
	float m_SavedBuildForce = 0;

	/// <summary>
	/// Scales only the Track build force; see GetBuildForce.
	/// </summary>
	float m_BuildForceMultiplier = 1;
	
	public List< ResourcePurchaseOption > m_ResourcePurchaseOption;
	
	public LocalizedString m_Title;
	public LocalizedString m_Description;
	public Texture2D m_UITexture;

	Vector3 m_TargetPos;
	Quaternion m_TargetRot;

	Piece m_PieceToBuild;
	Piece m_PieceWeHaveJustBuilt;
	TerrainPiece.TerrainType m_PieceToBuildTerrainType;

	WorkerTeam m_WorkerTeam;

	List< Transform > m_AllTransformsToFollow;
	
	public ggEventListHolder m_EventListToPlayWhenBuilding;
	public TerrainPiece.TerrainType m_EventListToPlayWhenBuildingOnTerrainType;
	
	WorkerAnimator m_Animator;

	bool m_Assigned = false;

	/// <summary>
	/// Tolerance that CheckPosition hands to ggMath.Approx together with the squared distance to
	/// the target, not the plain distance.
	/// </summary>
	float m_DistanceCheckThreshold = 1.5f;

	Vector3 m_BuildOffset = Vector3.zero;
	Vector3 m_PreviousPos;

	GameLogic m_GameLogic;

	public string GetTypeAsString()
	{
		return m_WorkerType.ToString();
	}
	public string GetTitleAsString()
	{
		return m_Title.Get();
	}

	public void SetBuildForceMultiplier( float f )
	{
		m_BuildForceMultiplier = f;
	}

	/// <summary>
	/// Track jobs ignore m_BuildForce: with a default of 10 and a multiplier of 1.5 the force is 15
	/// per second, or 0.3 per step at a 0.02 fixed step.
	/// </summary>
	float GetBuildForce()
	{
		if( m_PieceToBuildTerrainType == TerrainPiece.TerrainType.Track )
		{
			return m_BuildForceMultiplier * m_DefaultBuildForce;
		}
		return m_BuildForce;
	}

	/// <summary>
	/// The result never drops below 10: 18 becomes 13, then 13 becomes 10 rather than 8.
	/// </summary>
	void DecreaseBuildForce()
	{
		float min = 10;
		float newBuildForce = Mathf.Max( min, m_BuildForce - m_BuildForceDecrement );
		m_BuildForce = newBuildForce;
	}

	/// <summary>
	/// Undoes any decrements by restoring the value captured in Awake or by the last SetBuildForce.
	/// </summary>
	public void ResetBuildForce()
	{
		m_BuildForce = m_SavedBuildForce;
	}

	/// <summary>
	/// Sets both values so that a later ResetBuildForce returns to f.
	/// </summary>
	public void SetBuildForce( float f )
	{
		m_SavedBuildForce = m_BuildForce = f;
	}

	public bool IsIdle()
	{
		return m_State == State.WaitingForAJob;
	}
	public void UnSetPieceToBuild()
	{
		m_PieceToBuild = null;
	}

	public Piece GetPieceToBuild()
	{
		return m_PieceToBuild;
	}

	public Piece GetPieceWeHaveJustBuilt()
	{
		return m_PieceWeHaveJustBuilt;
	}

	public bool Assigned
	{
		get
		{
			return m_Assigned;
		}
		set
		{
			m_Assigned = value;
		}
	}

	public Transform m_TWEEN_WorkerPivot;

	/// <summary>
	/// The pivot is always taken as child 0; when the child count is not one, only a warning is
	/// logged.
	/// </summary>
	void Awake()
	{
		m_GameLogic = (GameLogic)FindObjectOfType(typeof(GameLogic));
		if( transform.childCount != 1 )
		{
			Debug.LogWarning("We expect only one child per worker, please check " + name );
		}
		m_TWEEN_WorkerPivot = transform.GetChild(0);

		m_SavedBuildForce = m_BuildForce;
	}

	void Start()
	{
		m_PreviousPos = transform.position;

		m_Animator = GetComponent< WorkerAnimator >();
		SetState( State.WaitingForAJob );
	}

	public void SetState( State state )
	{
		if( m_Animator != null && m_State != state )
		{
			m_Animator.ChangeAnimState( state );
		}

		m_State = state;
	}

	/// <summary>
	/// Clears the played flag so the building effect can play again when the worker reaches pos.
	/// </summary>
	public void GoToSpecificPositionBeforePreparingTerrainState( Vector3 pos, Quaternion rot )
	{
		SetState( State.GoToSpecificPositionBeforePreparingTerrain );
		m_EventListWhenBuildingAlreadyPlayed = false;
		m_SpecificPositionBeforePreparingTerrainState = pos;
		m_TargetRot = rot;
	}

	/// <summary>
	/// The out direction is normalized even when the worker is within range; at zero offset Unity's
	/// Normalize yields a zero vector, so Move then does nothing.
	/// </summary>
	bool CheckPosition( Vector3 targetPos, out Vector3 normalizedDir )
	{
		normalizedDir = targetPos - transform.position;
		bool within = ggMath.Approx( normalizedDir.sqrMagnitude, 0, m_DistanceCheckThreshold );
		normalizedDir.Normalize();
		return within;
	}

	/// <summary>
	/// Moves m_Speed units per second in world space: a speed of 0.1 at a 0.02 step moves 0.002 per
	/// step.
	/// </summary>
	void Move( Vector3 dir )
	{
		transform.Translate( dir * m_Speed * Time.fixedDeltaTime, Space.World );
	}

	/// <summary>
	/// SetState runs after WorkerIdle returns, so it overwrites any state set during that call.
	/// </summary>
	void UpdateAskForAJobState()
	{
		if( m_WorkerTeam != null )
		{
			m_WorkerTeam.WorkerIdle( this );
		}
		SetState( State.WaitingForAJob );
	}

	void UpdateWaitingForAJob()
	{
	}

	void UpdateJobDoneState()
	{
	}

	/// <summary>
	/// Short-circuiting skips Build once the piece is done; the state check keeps a
	/// GoToSpecificPosition set while Build ran from being replaced.
	/// </summary>
	void UpdateBuildAndFollowEndOfTrackState()
	{
		if( m_PieceToBuild.IsBuildDone() || m_PieceToBuild.Build( Time.fixedDeltaTime * GetBuildForce(), true ) )
		{
			if( m_State != State.GoToSpecificPosition )
			{
				SetState( State.AskForAJob );
			}
		}
		else
		{
			// Halves the gap to the end of track each step: 4 units away becomes 2, then 1.
			transform.position = ggMath.Lerp( transform.position, m_GameLogic.GetEndOfTrackPosition(), 0.5f );
			transform.rotation = Quaternion.Lerp( transform.rotation, m_GameLogic.GetEndOfTrackRotation(), 0.5f );

			m_TWEEN_WorkerPivot.LookAt( m_GameLogic.GetEndOfTrackPosition(), transform.up );
		}

	}

	/// <summary>
	/// Builds in place without moving; the worker was positioned beforehand.
	/// </summary>
	void UpdatePreparingTerrainState()
	{
		if( m_PieceToBuild.IsBuildDone() || m_PieceToBuild.Build( Time.fixedDeltaTime * GetBuildForce(), true ) )
		{
			SetState( State.AskForAJob );
		}
	}

	bool m_EventListWhenBuildingAlreadyPlayed = false;

	/// <summary>
	/// The flag is set even when the terrain type does not match, so a mismatched job also uses up
	/// the one play.
	/// </summary>
	void PlayEventListWhenBuilding()
	{
		if( m_EventListWhenBuildingAlreadyPlayed )
		{
			return;
		}
		if( m_PieceToBuildTerrainType == m_EventListToPlayWhenBuildingOnTerrainType )
		{
			m_EventListToPlayWhenBuilding.Apply();
		}
		m_EventListWhenBuildingAlreadyPlayed = true;
	}

	Vector3 m_SpecificPositionBeforePreparingTerrainState;

	void UpdateGoToSpecificPositionBeforePreparingTerrainState()
	{
		Vector3 normalizedDir;
		if( CheckPosition( m_SpecificPositionBeforePreparingTerrainState, out normalizedDir ) )
		{
			SetState( State.PreparingTerrain );
			PlayEventListWhenBuilding();
		}
		// Runs even on the arrival step, so the worker takes one last small step.
		Move( normalizedDir );				
	}

	void UpdateGoToEndOfTrackState()
	{
		Vector3 normalizedDir;
		if( CheckPosition( m_GameLogic.GetEndOfTrackPosition(), out normalizedDir ) )
		{
			if( m_PieceToBuild != null )
			{
				SetState( State.BuildAndFollowEndOfTrack );
				PlayEventListWhenBuilding();
				// The flag is set in PlayEventListWhenBuilding and cleared here and when a terrain
				// job starts. After the terrain path plays the effect, the next end-of-track arrival
				// skips it once and then re-arms it.
				m_EventListWhenBuildingAlreadyPlayed = false;
			}
			else
			{
				// Arrived with no piece assigned, so it asks the team for work.
				SetState( State.AskForAJob );
			}
		}
		Move( normalizedDir );
	}

	Vector3 m_SpecificPositionToGoTo;

	/// <summary>
	/// Unlike the other movement states, this one returns before moving on the arrival step.
	/// </summary>
	void UpdateGoToSpecificPositionState( Vector3 p )
	{
		Vector3 normalizedDir;
		if( CheckPosition( p, out normalizedDir ) )
		{
			SetState( State.WaitingForAJob );
			return;
		}

		Move( normalizedDir );
	}

	/// <summary>
	/// Waypoints are consumed in order, one removed per arrival; once the list is empty the build
	/// offset is tweened back on and the worker asks for a job.
	/// </summary>
	void UpdateFollowTransformsState()
	{
		if( m_AllTransformsToFollow.Count == 0 )
		{
			SetState( State.AskForAJob );
			m_AllTransformsToFollow = null;

			ApplyBuildOffset();

			return;
		}
		Transform t = m_AllTransformsToFollow[ 0 ];
		Vector3 normalizedDir;
		if( CheckPosition( t.position, out normalizedDir ) )
		{
			m_AllTransformsToFollow.RemoveAt( 0 );
		}
		Move( normalizedDir );				
	}

	/// <summary>
	/// Only stores the target; the worker heads there once its state becomes GoToSpecificPosition.
	/// </summary>
	public void SetSpecificPositionToGoTo( Vector3 p )
	{
		m_SpecificPositionToGoTo = p;
	}

	/// <summary>
	/// All movement and building amounts are scaled by Time.fixedDeltaTime, matching this
	/// physics-rate callback.
	/// </summary>
	void FixedUpdate()
	{
		switch( m_State )
		{
		case State.AskForAJob:
			UpdateAskForAJobState();
			break;
		case State.WaitingForAJob:
			UpdateWaitingForAJob();
			break;
		case State.JobDone:
			UpdateJobDoneState();
			break;
		case State.BuildAndFollowEndOfTrack:
			UpdateBuildAndFollowEndOfTrackState();
			break;
		case State.PreparingTerrain:
			UpdatePreparingTerrainState();
			break;
		case State.GoToSpecificPositionBeforePreparingTerrain:
			UpdateGoToSpecificPositionBeforePreparingTerrainState();
			break;
		case State.GoToEndOfTrack:
			UpdateGoToEndOfTrackState();
			break;
		case State.GoToSpecificPosition:
			UpdateGoToSpecificPositionState( m_SpecificPositionToGoTo );
			break;
		case State.FollowTransforms:
			UpdateFollowTransformsState();
			break;
		}
	}

	/// <summary>
	/// Passing the current piece returns early, leaving the terrain type and force untouched. The
	/// previous piece has its worker count decremented and is remembered as just built. The terrain
	/// type is only updated when updateBuildForce is true, and Track then restores the saved force.
	/// </summary>
	public void SetPieceToBuild( Piece tp, TerrainPiece.TerrainType tt, bool updateBuildForce )
	{
		if( m_PieceToBuild == tp )
		{
			return;
		}

		if( m_PieceToBuild != null )
		{
			m_PieceToBuild.DecrWorkerAssignedCount();
		}

		if( m_PieceToBuild != null )
		{
			m_PieceWeHaveJustBuilt = m_PieceToBuild;
		}

		m_PieceToBuild = tp;
		
		if( updateBuildForce == true )
		{
			m_PieceToBuildTerrainType = tt;

			if( m_PieceToBuildTerrainType == TerrainPiece.TerrainType.Track )
			{
				ResetBuildForce();
			}
		}
	}

	public void SetWorkerTeam( WorkerTeam wt )
	{
		m_WorkerTeam = wt;
	}

	public void Unparent()
	{
		transform.parent = null;
	}

	public bool CanBuild( TerrainPiece.TerrainType terrainType )
	{
		if( terrainType == TerrainPiece.TerrainType.Track )
		{
			return true;
		}
		return terrainType == m_CanBuild;
	}

	/// <summary>
	/// JobDone has an empty handler, so the worker stays put until another state is set.
	/// </summary>
	public void Stop()
	{
		SetState( State.JobDone );
	}

	IEnumerator DestroyGameObjectAfterNSeconds( GameObject go, float after )
	{
		yield return new WaitForSeconds( after );
		Destroy( go );
	}

	/// <summary>
	/// Starts following after waitTime seconds through a coroutine owned by this component.
	/// </summary>
	public void SetTransformListToFollow( List< Transform > allTransformsToFollow, float waitTime )
	{
		StartCoroutine( SetTransformListToFollowCo( allTransformsToFollow, waitTime ) );
	}

	IEnumerator SetTransformListToFollowCo( List< Transform > allTransformsToFollow, float waitTime ) 
	{
		yield return new WaitForSeconds( waitTime );
		SetTransformListToFollow( allTransformsToFollow );
	}

	/// <summary>
	/// Copies the list so the RemoveAt calls in UpdateFollowTransformsState leave the caller's list
	/// intact; the offset is tweened away while walking.
	/// </summary>
	public void SetTransformListToFollow( List< Transform > allTransformsToFollow )
	{
		m_AllTransformsToFollow = new List< Transform >( allTransformsToFollow.Count );
		foreach( Transform t in allTransformsToFollow )
		{
			m_AllTransformsToFollow.Add( t );
		}
		RemoveBuildOffset();
		SetState( State.FollowTransforms );
	}

	public void SetBuildOffset( Vector3 bo )
	{
		m_BuildOffset = bo;
		ApplyBuildOffset();
	}

	/// <summary>
	/// Holds the running pivot tween so that a new offset tween first kills the old one and the two
	/// never fight over localPosition.
	/// </summary>
	Tweener oldTweener;
	void KillTweener()
	{
		if( oldTweener != null )
		{
			HOTween.Kill( oldTweener );
			oldTweener = null;
		}
	}

	/// <summary>
	/// Slides the pivot to m_BuildOffset over 0.5 seconds at linear speed.
	/// </summary>
	void ApplyBuildOffset()
	{
		KillTweener();

		oldTweener = HOTween.To( m_TWEEN_WorkerPivot, 0.5f, new TweenParms()
		                                               .Prop( "localPosition", m_BuildOffset )
		                                               .Ease( EaseType.Linear )
		                                               );
	}
	
	void RemoveBuildOffset()
	{
		KillTweener();

		oldTweener = HOTween.To( m_TWEEN_WorkerPivot, 0.5f, new TweenParms()
		                                               .Prop( "localPosition", Vector3.zero )
		                                               .Ease( EaseType.Linear )
		                                               );
	}
	
	/// <summary>
	/// True when no waypoint list exists or every waypoint has been reached.
	/// </summary>
	public bool IsReadyToBuild()
	{
		if( m_AllTransformsToFollow != null )
		{
			if( m_AllTransformsToFollow.Count != 0 )
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Places the worker directly through ggTransform, bypassing Move and the state machine.
	/// </summary>
	public void SetPositionAndRotation( Vector3 pos, Quaternion rot )
	{
		ggTransform.SetPosition( transform, pos );
		ggTransform.SetRotation( transform, rot );
	}
}
