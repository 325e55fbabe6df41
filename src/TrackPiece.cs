/*
 * A buildable track tile that workers advance through Build, which swaps the tile's renderers to a
 * building material with a moving alpha cutoff and reports start, progress and completion to the
 * owning Track, which may end the game on a winning finish. The piece follows a list of path
 * transforms that InvertSelf can reverse; the inverted flag makes GetDirection report the
 * from-direction, and that heading plus the grid OrgPosition locate the next TerrainPiece.
 * Connection tests compare path end points, and a delayed coroutine toggles connectability while a
 * switch animates. Preview overlays are spawned and destroyed alongside the piece.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class TrackPiece : Piece
{
    /// <summary>
    /// Values 0 to 3 are the four grid sides; None marks no side and is what GetInv returns for it.
    /// </summary>
    public enum CurrentDirection
    {
        Up      = 0,
        Down    = 1,
        Left    = 2,
        Right   = 3,
        None    = 4,
    };

    /// <summary>
    /// Result of CanBeConnectedTo: Inverted means the other piece joins end to end, so it must be
    /// followed from its end back to its start.
    /// </summary>
    public enum ConnectionType
    {
        None,
        Normal,
        Inverted,
    };

    /// <summary>
    /// Pairs a renderer with the material it is not currently showing; SwapMaterials exchanges the
    /// two, so each entry holds whichever material was displayed before the last swap.
    /// </summary>
    [Serializable] public class MaterialReplacement
    {
        public Material     m_Material;
        public Renderer     m_TargetedRenderer;
    };

    // Serialized
    public TerrainPiece.TerrainType         m_TerrainType;
    public int                              m_BuildCost = 2;
    public float                            m_Acceleration;
    public float                            m_MinimumSpeed;
    /// <summary>
    /// Default float.MaxValue leaves the upper speed bound open unless set in the inspector.
    /// </summary>
    public float                            m_MaximumSpeed = float.MaxValue;
    public CurrentDirection					m_FromDirection;
    public CurrentDirection					m_ToDirection;
    public List<Transform>					m_Path;
    public PathList                         m_PathList;              
    bool                                    m_HasBeenUsedByTrain; 
    bool                                    m_CurrentlyUsedByTrain; 
    bool                                    m_CanBeRewind = true;
    public float                            m_PlacePieceYOffset = 0.1f;
    bool                                    m_StartTrack;
    /// <summary>
    /// When true the path runs end to start: GetDirection reports m_FromDirection and the build
    /// shader values are mirrored.
    /// </summary>
    bool                                    m_Inverted;
    bool                                    m_GamePlayPlacedTrack = true;
    bool                                    m_IsConnected;
    public bool                             m_TrackCanBeConnected = true;
    /// <summary>
    /// Grid coordinates of the terrain cell; y grows toward +z, matching ComputeOffsets where Up
    /// adds 1 to y.
    /// </summary>
    Vector2                                 m_OrgPosition;
    public GameObject                       m_OnBuildParticleEffectToPlay; 
    public List<MaterialReplacement>        m_MaterialReplacementList;
    public TrackUI                          m_TrackUI;
    public TrackArrowUI                     m_TrackArrowUI;
    public TrackArrowUI                     m_TrackInvArrowUI;
    
    // private
    Track                                   m_Track;
    bool                                    m_WinGame = false;
    TerrainPiece                            m_ParentTerrainPiece;
    /// <summary>
    /// Handed to workers in PrepareWorker; UnsetUpdateBuildForce clears it.
    /// </summary>
    bool                                    m_UpdateBuildForce = true;

    /// <summary>
    /// Unit vectors on the XZ plane for each side: Up is +z, Right is +x.
    /// </summary>
    static Vector3                          downDirection   = new Vector3( 0, 0, 0-1);
    static Vector3                          upDirection     = new Vector3( 0, 0,   1);
    static Vector3                          leftDirection   = new Vector3(-1, 0, 0  );
    static Vector3                          rightDirection  = new Vector3( 1, 0, 0  );

    /// <summary>
    /// Set on the first unfinished build step, so the closing swap in UpdateBuildPctMesh only
    /// happens after a matching opening swap.
    /// </summary>
    bool                                    startedBuildProcess = false;
    TrackArrowUI                            m_InstTrackArrowUI;
    TrackUI                                 m_InstTrackUI;

    /// <summary>
    /// One-shot request that Build consumes and clears when the piece finishes.
    /// </summary>
    bool                                    m_CallConnectIsolatedTrackPiecesOnceBuildDone;

    #region Getter Setter
    /// <summary>
    /// Returns the opposite side; None maps to None.
    /// </summary>
    CurrentDirection GetInv(CurrentDirection direction)
    {
        switch (direction)
        {
            case CurrentDirection.Down:  return CurrentDirection.Up; 
            case CurrentDirection.Up:    return CurrentDirection.Down; 
            case CurrentDirection.Right: return CurrentDirection.Left; 
            case CurrentDirection.Left:  return CurrentDirection.Right; 
        }
        return CurrentDirection.None; 
    }
    public CurrentDirection GetInvDirection( ) { return GetInv(m_ToDirection); }
    void InverseToDirection() { m_ToDirection = GetInv(m_ToDirection); }

   public bool HasBeenUsedByTrain { get { return m_HasBeenUsedByTrain; } set { m_HasBeenUsedByTrain = value; } }
   public bool CurrentlyUsedByTrain { get { return m_CurrentlyUsedByTrain; } set { m_CurrentlyUsedByTrain = value; } }
   public bool StartTrack { get { return m_StartTrack; } set { m_StartTrack = value; } }
   public bool IsInverted( ) { return m_Inverted; }
   /// <summary>
   /// Inverted pieces are traversed backwards, so their heading is the from-direction rather than
   /// the to-direction.
   /// </summary>
   public   CurrentDirection GetDirection( ) { return m_Inverted ? m_FromDirection : m_ToDirection; }
   public   void SetIsConnected(bool b) { m_IsConnected=b; }
   public   bool IsConnected() { return m_IsConnected; }
   public   void UnSetCanBeRewind() { m_CanBeRewind = false; }
   public   bool CanBeRewind() { return m_CanBeRewind; }
   public   Vector2 OrgPosition { get { return m_OrgPosition; } set { m_OrgPosition=value; } }
   public   void SetTrack(Track tg ) { m_Track = tg; } 
   public   bool WinGame{ get { return m_WinGame; } }
   /// <summary>
   /// Also reparents this transform under the terrain piece so the two move together.
   /// </summary>
   public   void SetParentTerrainPiece( TerrainPiece TP ) { m_ParentTerrainPiece=TP;  gameObject.transform.parent = m_ParentTerrainPiece.gameObject.transform; }
   public TerrainPiece GetParentTerrainPiece() { return  m_ParentTerrainPiece;}
   public Vector3 GetLocalPathStart() { return m_PathList.GetFirstLocalPosition(); }
   public Vector3 GetLocalPathEnd() { return m_PathList.GetLastLocalPosition(); }
   public Vector3 GetPathStart() { return m_PathList.GetFirstPosition(); }
   public Vector3 GetPathEnd() { return m_PathList.GetLastPosition(); }
   public Quaternion GetPathStartRotation() { return m_PathList.GetFirstRotation(); }
   public Quaternion GetPathEndRotation() { return m_PathList.GetLastRotation(); }			
   public bool IsGamePlayPlacedTrack() { return m_GamePlayPlacedTrack; }
   /// <summary>
   /// Clearing the gameplay flag also snaps the local height back to m_PlacePieceYOffset.
   /// </summary>
   public void UnSetGamePlayPlacedTrack() { m_GamePlayPlacedTrack = false; FixLocalYPosition(); }
  
   // called to reset y position after we clear parent rotation when build is done.
   void FixLocalYPosition()
   {
       Vector3 pos = transform.localPosition;
       transform.localPosition = new Vector3( pos.x, m_PlacePieceYOffset, pos.z);
   }

   #endregion
	
   #region UnityMethods
   // avoid clicking issue on some pieces.
   void Start() 
   { 
	if(collider)
	   Destroy (collider);
	  
	  // for isolated pieces
	UpdateParent();
   }
	
	
   /// <summary>
   /// Registers this piece with the TerrainPiece on its parent or, failing that, on the object
   /// ggUtils.GetParent returns for that parent, and inherits the win flag. With no parent nothing
   /// happens and m_ParentTerrainPiece keeps its value.
   /// </summary>
   public void UpdateParent()
   {
	Transform t = transform.parent;

	if(t != null)
	{
	    m_ParentTerrainPiece = t.gameObject.GetComponent<TerrainPiece>();
	    if( m_ParentTerrainPiece != null )
	    {
	        m_ParentTerrainPiece.SetChildTrackPiece( this );
	        if( m_ParentTerrainPiece.WinGame )
	            m_WinGame = true;
           }
           else
           {
	    	m_ParentTerrainPiece = ggUtils.GetParent(t.gameObject).GetComponent<TerrainPiece>();
	
	    	if( m_ParentTerrainPiece != null )
	    	{
	        	m_ParentTerrainPiece.SetChildTrackPiece( this );
	        
	        	if( m_ParentTerrainPiece.WinGame )
	            		m_WinGame = true;
		}
           }
    }


   }

   /// <summary>
   /// Clears the reference so a repeated call does nothing.
   /// </summary>
   public void DestroyInstTrackUI() { if(m_InstTrackUI!=null) { Destroy(m_InstTrackUI.gameObject); m_InstTrackUI = null; } }
   public void DestroyInstTrackArrowUI() { if(m_InstTrackArrowUI!=null) { Destroy(m_InstTrackArrowUI.gameObject); } }
    /// <summary>
    /// Both overlays go with the piece; the track UI instance is otherwise cleared by
    /// DestroyInstTrackUI when the build finishes.
    /// </summary>
    void OnDestroy() { DestroyInstTrackArrowUI(); DestroyInstTrackUI(); }
   /// <summary>
   /// Reverses the path points and flips m_ToDirection; calling it twice restores both.
   /// </summary>
   void InvertSelf()
   {
        m_PathList.Reverse();
        InverseToDirection();
   }
   void Awake( )
   { 
        SetType(Piece.ePieceType.eTrack);
        // Applies the reversal for a piece whose flag is already set when it wakes.
        if(m_Inverted) InvertSelf();
   }

   #endregion

   /// <summary>
   /// The two material swaps pair up: the first unfinished step swaps to the building materials,
   /// and completion swaps back only if that first swap happened and this is not an awake-time
   /// call. SwapMaterials is a toggle, so an unpaired call would leave the wrong set showing.
   /// </summary>
   void UpdateBuildPctMesh(bool buildDone,bool canEndGame,bool atAwakeTime)
   {
           if( buildDone )
           {
               // this track is free. Use the "free" material
               if(!atAwakeTime && startedBuildProcess)
                  SwapMaterials();
			   
               DestroyInstTrackUI();
           
               // we are done then. 
               if(m_Track!=null && m_Track.WinGame() && canEndGame )
               {
                   // Ending is decided by the Track's WinGame; canEndGame lets the caller hold it
                   // back.
                   m_Track.EndGame();
               }
           }
           else
           {
               // first time we build this track
               if(startedBuildProcess==false)
               {
                   startedBuildProcess = true;
                   SwapMaterials();
               }

               SetBeingBuiltMaterialAlpha(GetCurrentBuildPctAsAlpha());
           }
   }
  /// <summary>
  /// Sets the flag; pass true to also reverse the path and to-direction now.
  /// </summary>
  public void InvertPath(bool callInvertSelf)
  {
  	m_Inverted = true;
  	if(callInvertSelf)
	  InvertSelf();
  }

  /// <summary>
  /// Clears the flag; with callInvertSelf it reverses the path again, undoing an earlier
  /// InvertSelf.
  /// </summary>
  public void UnInvertPath( bool callInvertSelf )
  {
  	m_Inverted = false;

  	if(callInvertSelf)
		InvertSelf();
  }


   public ConnectionType CanBeConnectedTo(TrackPiece newTP)
   {
   	// if one of my 2 tracks cannot be connected : stop here
   	if(m_TrackCanBeConnected==false || newTP.m_TrackCanBeConnected==false )
		return ConnectionType.None;

   	// Matches the ends within 0.3 units by ggVector.GetDistanceTo, trying the other start first.
   	// Example: this end at (1,0,0) and the other start at (1.2,0,0) is 0.2 apart, giving Normal;
   	// if only the other end is that close, Inverted.
   	const float closeDist = 0.3f;
   	Vector3 endPoint = GetPathEnd();

   	// Check for normal connection
   	float distanceRes = ggVector.GetDistanceTo(endPoint, newTP.GetPathStart());
   	if (distanceRes <= closeDist)
   		return ConnectionType.Normal;

   	// Check for inverted connection
   	distanceRes = ggVector.GetDistanceTo(endPoint, newTP.GetPathEnd());
   	if (distanceRes <= closeDist)
   		return ConnectionType.Inverted;

   	return ConnectionType.None;
   }
	
   /// <summary>
   /// Copies the grid position from a TerrainPiece on this object and stops; otherwise tries the
   /// parent, then the object two ggUtils.GetParent steps up, and the later match overwrites the
   /// earlier. Needs a parent when this object has no TerrainPiece of its own.
   /// </summary>
   public void UpdateOrgPosition()
   {
   	// to handle the isolated pieces : they might have been parented to the world instead of the org terrain.
        TerrainPiece TP = gameObject.GetComponent<TerrainPiece>();
        
        if( TP!=null )
        {
        	OrgPosition = TP.OrgPosition;
        	return;
        }
        
        TerrainPiece TP2 = gameObject.transform.parent.gameObject.GetComponent<TerrainPiece>();
        
        if( TP2!=null )
        OrgPosition = TP2.OrgPosition;
        
        TP2 = ggUtils.GetParent(ggUtils.GetParent(gameObject)).GetComponent<TerrainPiece>();
        
        if( TP2!=null )
        OrgPosition = TP2.OrgPosition;
   }
	
   /// <summary>
   /// The worker stands at the path start with the piece's own rotation, not the path rotation.
   /// </summary>
   public override void GetWorkerStartBuildPosition( out Vector3 pos, out Quaternion rot )
   {
        pos = GetPathStart();
        rot = transform.rotation;
   }
 
   public override void GetWorkerEndBuildPosition( out Vector3 pos, out Quaternion rot )
   {
        pos = GetPathEnd();
        rot = transform.rotation;
   }

   public void UnsetUpdateBuildForce() { m_UpdateBuildForce = false; }

   public override void PrepareWorker( Worker w, TerrainPiece.TerrainType tt )
   {
       // Sends the worker to the end of track, passing whether build force should be updated.
       w.SetState( Worker.State.GoToEndOfTrack );
       w.SetPieceToBuild( this, tt,m_UpdateBuildForce );
   }

   /// <summary>
   /// Places the worker at the path end with the piece's rotation.
   /// </summary>
   public void InitWorkerTransform( Worker w ) 
   { 
        Vector3 pos;
        Quaternion rot;
        GetWorkerEndBuildPosition(out pos,out rot);
        w.SetPositionAndRotation(pos,rot);
    }

   /// <summary>
   /// Each call advances the build percentage, refreshes the material, then reports to the Track in
   /// exclusive branches: the first call reports the start, later calls report either the finish,
   /// which also runs a pending isolated-piece connection, or progress. Returns whether the build
   /// is done.
   /// </summary>
   public override bool Build(float f, bool canEndGame )
   {
   	// True when the build had not started before this call, so it must be read before the
   	// increment.
   	bool			buildHasStarted = !BuildHasStarted();

   	// froz. track. Divide by 2 if needs be.
   	IncrCurrentBuildPct(f/m_BuildForceFactor);

   	bool buildDone=IsBuildDone();
   	UpdateBuildPctMesh(buildDone, canEndGame, false);
   	
   	if( buildHasStarted )
   	{
           m_Track.StartedBuildingTrack(this);
   	}
   	else
	   if(buildDone)
	   {
	   	 m_Track.FinishedBuildingTrack(this);
	 
	   	if(m_CallConnectIsolatedTrackPiecesOnceBuildDone)
	   	{
		       // Cleared before the call so the connection runs at most once.
		       m_CallConnectIsolatedTrackPiecesOnceBuildDone = false;
		       m_Track.ConnectIsolatedTrackPieces(this);
	   	}
	   }
           else
           {
              m_Track.UpdateBuildingTrack(this);
           }
	
	   return buildDone;
   }

   public void Preview(bool b,Track track) { Preview(b,true,track); }
   
   /// <summary>
   /// Exchanges each renderer's material with the stored one; a second call restores the first set.
   /// </summary>
   public void SwapMaterials()
   {
        for( int i=0;i!=m_MaterialReplacementList.Count;i++)
		{
		   MaterialReplacement pMR = m_MaterialReplacementList[i];
		   Material mat = pMR.m_TargetedRenderer.material;
		   pMR.m_TargetedRenderer.material = pMR.m_Material;
		   pMR.m_Material = mat;
		}
   }

   /// <summary>
   /// Drives the building shader: _AlphaLimit is alpha when inverted and 1-alpha otherwise, with
   /// _Sign -1 or 1. Example: alpha 0.25 gives 0.75 with sign 1, or 0.25 with sign -1 when
   /// inverted. Renderers are enabled on every call.
   /// </summary>
   void SetBeingBuiltMaterialAlpha(float alpha)
   {
        for( int i=0;i!=m_MaterialReplacementList.Count;i++)
		{
		   MaterialReplacement pMR = m_MaterialReplacementList[i];
		   pMR.m_TargetedRenderer.material.SetFloat("_AlphaLimit", m_Inverted ? alpha : 1.0f-alpha );
           pMR.m_TargetedRenderer.material.SetFloat("_Sign", m_Inverted ? -1 : 1 );
		   pMR.m_TargetedRenderer.enabled = true;
		}
   }
    
   /// <summary>
   /// Turning preview on does nothing here; turning it off replaces the arrow overlay with the
   /// track overlay.
   /// </summary>
   public void Preview(bool b, bool mainPreview, Track track)
   {
       if (b == true)
       {
           return;
       }
       else
       {
           // UnPreview
           DestroyInstTrackArrowUI();
           InstantiateTrackUI();
       }
   }

    #region Math Methods
    /// <summary>
    /// Offset from start to end, passed through ggVector.Clamp.
    /// </summary>
    static Vector3 ComputeDirection(Vector3 start, Vector3 end) { return ggVector.Clamp(end - start); }
    /// <summary>
    /// Maps a side to its unit vector; Down and None both give (0,0,-1).
    /// </summary>
    public static Vector3 GetPosition(CurrentDirection dir)
    {
        switch (dir)
        {
            case CurrentDirection.Up: return upDirection;
            case CurrentDirection.Left: return leftDirection;
            case CurrentDirection.Right: return rightDirection;
            default: return downDirection;
        }
    }
    public static Vector3 ComputeDirection(CurrentDirection fromDir, CurrentDirection toDir)
    {
        Vector3 fromDirV = GetPosition(fromDir);
        Vector3 toDirV =  GetPosition(toDir);
        // Example: Up to Right gives (1,0,0)-(0,0,1) = (1,0,-1) before Clamp.
        Vector3 VecDir = ComputeDirection(fromDirV, toDirV);
        return VecDir;
    }

    #endregion

    #region IsolatedTrackPieces

    /// <summary>
    /// Sets only the offset for the given side and leaves the other, or both for None, untouched,
    /// so callers must start them at zero.
    /// </summary>
    public static void ComputeOffsets(CurrentDirection lastToDir, ref int offX, ref int offY)
    {
        if (lastToDir == CurrentDirection.Up) offY = 1;
        else
            if (lastToDir == CurrentDirection.Down) offY = -1;
            else
                if (lastToDir == CurrentDirection.Right) offX = 1;
                else
                    if (lastToDir == CurrentDirection.Left) offX = -1;
    }

    /// <summary>
    /// Example: OrgPosition (3,5) heading Left looks up cell (2,5). Uses GetDirection, so inverted
    /// pieces step along their from-direction.
    /// </summary>
    public TerrainPiece GetNextTerrainPiece(Level a_Level)
    {
        int offsetX = 0;
        int offsetY = 0;

        CurrentDirection direction = GetDirection();
        
        ComputeOffsets(direction, ref offsetX, ref offsetY);

        Vector2 NextOrgPosition = new Vector2(this.OrgPosition.x + offsetX,
                                                this.OrgPosition.y + offsetY );

        TerrainPiece theTP = a_Level.FindTerrainPiece(NextOrgPosition);

        return theTP;
    }

    #endregion

    #region Preview

    /// <summary>
    /// Fills the two sides perpendicular to the current heading; a heading of None leaves both refs
    /// unchanged.
    /// </summary>
    public void GetOther2PossibleDirections( ref CurrentDirection dir1,ref CurrentDirection dir2 )
    {
    	switch(GetDirection())
    	{
    		case CurrentDirection.Up		:
    		case CurrentDirection.Down		:

    		dir1 = CurrentDirection.Left;
    		dir2 = CurrentDirection.Right;

    		break;

    		case CurrentDirection.Left		:
    		case CurrentDirection.Right		:

    		dir1 = CurrentDirection.Down ;
    		dir2 = CurrentDirection.Up ;

    		break;
    	}
    }
    
    /// <summary>
    /// Only an exact U-turn against the current heading is rejected; None is always accepted.
    /// </summary>
    public bool IsDirectionValid( CurrentDirection toDir )
    {
    	// Check for forbidden directions in both directions.
    	if(toDir==CurrentDirection.Down && GetDirection()==CurrentDirection.Up)				return false;
    	if(toDir==CurrentDirection.Up && GetDirection()==CurrentDirection.Down)				return false;
    	if(toDir==CurrentDirection.Right && GetDirection()==CurrentDirection.Left)		return false;
    	if(toDir==CurrentDirection.Left && GetDirection()==CurrentDirection.Right)		return false;
    	
    	return true;
    }

    /// <summary>
    /// Spawns the inverted or normal arrow prefab at this transform; non-main previews are drawn at
    /// 0.15 alpha.
    /// </summary>
    public void InstantiateArrowTrackUI( bool mainPreview, bool valid ) 
    { 
        m_InstTrackArrowUI = (TrackArrowUI)(Instantiate(m_Inverted ? m_TrackInvArrowUI : m_TrackArrowUI, transform.position, transform.rotation));  
        m_InstTrackArrowUI.SetMaterialAlpha(mainPreview ? 1.0f : 0.15f);
    }

    /// <summary>
    /// Needs an arrow overlay from InstantiateArrowTrackUI.
    /// </summary>
    public void SetInvalidMaterialColor(Color color)
    { 
        m_InstTrackArrowUI.SetMaterialColor ( color ); 
    }

    public void SetMaterialTexture( Texture2D tex ) { m_InstTrackArrowUI.SetMaterialTexture(tex); }
    /// <summary>
    /// Spawns the track overlay that DestroyInstTrackUI removes when the build finishes.
    /// </summary>
    public void InstantiateTrackUI() { m_InstTrackUI = (TrackUI)(Instantiate(m_TrackUI, transform.position, transform.rotation)); }
    
    /// <summary>
    /// Reads the parent terrain's type, not m_TerrainType; needs a parent to be set.
    /// </summary>
    public TerrainPiece.TerrainType GetTerrainType()
    {
    	return m_ParentTerrainPiece.m_TerrainType;
    }
    #endregion

    #region EndOfTrack
    /// <summary>
    /// Straight-line interpolation between the path ends by build progress, not along the
    /// intermediate path points; Vector3.Lerp clamps K to 0..1.
    /// </summary>
    public Vector3 GetEndOfTrackPosition(float K)     { return Vector3.Lerp(GetPathStart(), GetPathEnd(), K);                  }
    public Vector3 GetEndOfTrackPosition()            { return GetEndOfTrackPosition(GetCurrentBuildPctAsAlpha());             }
    public Quaternion GetEndOfTrackRotation(float K)  { return Quaternion.Lerp(GetPathStartRotation(), GetPathEndRotation(), K); }
    public Quaternion GetEndOfTrackRotation()         { return GetEndOfTrackRotation(GetCurrentBuildPctAsAlpha());                 }

    /// <summary>
    /// Example: start (0,0,0), end (2,0,0) and progress 0.5 give a built end at (1,0,0) and length
    /// 1; once done, the full 2.
    /// </summary>
    public float ComputeTrackLength()
    {
        if (IsBuildDone())
            return Vector3.Distance(GetPathEnd(), GetPathStart());
        else
            return Vector3.Distance(GetEndOfTrackPosition(), GetPathStart());
    }

    #endregion

    public void ChangeCanBeConnectedStateIn(float animDuration,GameLogic gl)
   {
        StartCoroutine(ChangeCanBeConnectedStateCo(animDuration,gl));
   }

   /// <summary>
   /// After the delay the connectable flag flips; gaining it asks GameLogic to reconnect isolated
   /// pieces, losing it removes this piece from the connected set.
   /// </summary>
   IEnumerator ChangeCanBeConnectedStateCo(float f, GameLogic gl )
   {
   	 yield return new WaitForSeconds(f);
   	 m_TrackCanBeConnected = !m_TrackCanBeConnected;
   	
   	if(m_TrackCanBeConnected)
   	{
   	    gl.ConnectIsolatedTrackPieces();
   	}
   	else
   	{
   	    gl.RemoveConnectedTrackPiece(this);
   	}
   }

   /// <summary>
   /// Appends the path transforms in their current order to the caller's list without clearing it.
   /// </summary>
   public void FillFromPath( ref List<Transform> a_PathToFollow )
   {
        for (int i = 0; i != m_PathList.m_TransformList.Count; i++)
        {
            a_PathToFollow.Add(m_PathList.m_TransformList[i] );
         }
   }

   /// <summary>
   /// Defers ConnectIsolatedTrackPieces on the Track until Build completes this piece.
   /// </summary>
   public void CallConnectIsolatedTrackPiecesOnceBuildDone() { m_CallConnectIsolatedTrackPiecesOnceBuildDone = true; }
}
