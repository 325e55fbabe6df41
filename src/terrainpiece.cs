/*
 * Describes one terrain cell: its terrain kind, goal type, grid position and up to two child track
 * pieces. Awake snaps the piece to multiples of 10, disables colliders on rendered children and
 * records whether any TrackSwitcher lies below it. CanAddTrackTo checks whether the neighbour in a
 * given direction accepts track from the last placed piece, and may flip that piece's path to find
 * a fit. Build picks up an OnBuildEffect once and feeds it the build progress. SwitchToBuildPrefab
 * spawns the replacement piece in place.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Terrain piece
/// </summary>
public class TerrainPiece : Piece
{
   public bool m_TrackRequiresPrebuild = false;
   public ggEventListHolder m_EventListToRandomlyPlayAtStartup;
   public int m_WoodBonus;

   public enum Type
   {
      Default     = 0,
      Checkpoint  = 1,
      WinGame     = 2,
   }
   public Type m_Type;

   public enum TerrainType
   {
      Default     = 0,
      Track       = Default,
      Water       = 1,
      Forest      = 2,
      Rock        = 3,
      Mountain    = 4,
      Ice         = 5,
      QuickSand   = 6,
      Building    = 7,
      Crevasse    = 8,
   }
   public TerrainType m_TerrainType;

   /// <summary>
   /// These are the grid coordinates used for neighbour lookups; they are set through OrgPosition
   /// and copied to the replacement piece.
   /// </summary>
   Vector2 m_OrgPosition;

   public TerrainPiece m_OnBuildReplacementPrefab;

   public TrackPieceSet m_ReplacementTrackPieceSetPrefab;
   TrackPiece m_TrackPieceToPlaceOnceTerrainIsBuilt = null;
   
   public bool m_CanHaveTrack = true;
   bool m_ContainDynamicTrackPiece;
   
   public TrackPiece m_ChildTrackPiece = null;
   /// <summary>
   /// This is a second track piece on the same cell; GetChildTrackPiece chooses between it and the
   /// primary by the primary's m_TrackCanBeConnected.
   /// </summary>
   TrackPiece m_SecondaryChildTrackPiece = null;

   OnBuildEffect obe = null;
   /// <summary>
   /// Ensures CreateOnBuildEffects runs only once, at the first Build after building has started.
   /// </summary>
   bool m_CalledCreateOnBuildEffects = false;

   public bool m_Hack_DoNotProposeRewind = false;

   public bool CanHaveTrack
   {
      get { return m_CanHaveTrack; }
   }

   public bool TrackRequiresPrebuild
   {
      get { return m_TrackRequiresPrebuild; }
   }

   public bool Checkpoint
   {
      get { return m_Type == Type.Checkpoint; }
   }

   public bool WinGame
   {
      get { return m_Type == Type.WinGame; }
   }

   public Vector2 OrgPosition
   {
      get
      {
         return m_OrgPosition;
      }
      set
      {
         m_OrgPosition = value;
      }
   }

   public TrackPiece TrackPieceToPlaceOnceTerrainIsBuilt
   {
      get { return m_TrackPieceToPlaceOnceTerrainIsBuilt; }
      set { m_TrackPieceToPlaceOnceTerrainIsBuilt = value; }
   }

   void Awake()
   {
      SetType(ePieceType.eTerrain);

      Vector3 v = transform.position;
      // Casting truncates toward zero, so an x of 27 becomes 20 and an x of -27 becomes -20,
      // rather than rounding.
      int gx = (int)(v.x / 10f);
      int gy = (int)(v.y / 10f);
      int gz = (int)(v.z / 10f);
      transform.position = new Vector3(gx * 10, gy * 10, gz * 10);

      Collider[] cs = gameObject.GetComponentsInChildren<Collider>();
      foreach (Collider c in cs)
      {
         // Only colliders whose own object has a renderer are disabled; collider-only children
         // stay active.
         if (c.gameObject.renderer != null)
         {
            c.enabled = false;
         }
      }

      TrackSwitcher[] ts = gameObject.GetComponentsInChildren<TrackSwitcher>();
      m_ContainDynamicTrackPiece = (ts.Length > 0);
   }

   public void HackColor()
   {
      Renderer r = gameObject.GetComponentInChildren<Renderer>();
      if (r != null)
      {
      }
   }

   public TerrainPiece GetTargetTerrainPiece(Level a_Level, TrackPiece.CurrentDirection dir)
   {
      int x = 0;
      int y = 0;
      // ComputeOffsets fills x and y with the grid step for dir, and the resulting cell is looked
      // up in a_Level.
      TrackPiece.ComputeOffsets(dir, ref x, ref y);

      Vector2 target = new Vector2(OrgPosition.x + x, OrgPosition.y + y);
      return a_Level.FindTerrainPiece(target);
   }

   public bool CanAddTrackTo(Level a_Level, WorkerTeam WT, TrackPiece lastTP, TrackPiece.CurrentDirection dir)
   {
      int x = 0;
      int y = 0;
      TrackPiece.ComputeOffsets(dir, ref x, ref y);

      Vector2 target = new Vector2(OrgPosition.x + x, OrgPosition.y + y);

      TerrainPiece tp = a_Level.FindTerrainPiece(target);
      if (tp == null)
      {
         return false;
      }

      // A cell already holding gameplay-placed track rejects new track.
      if (tp.AlreadyHaveGamePlayPlacedTrack(lastTP, dir))
      {
         return false;
      }

      TrackPiece childTP = tp.GetChildTrackPiece();
      if (childTP)
      {
         TrackPiece.ConnectionType connect = lastTP.CanBeConnectedTo(childTP);

         // If the paths don't match, the inverted path is tried; the inversion is kept only when
         // it produces a connection, and is undone otherwise.
         if (connect == TrackPiece.ConnectionType.None)
         {
            lastTP.InvertPath(true);
            connect = lastTP.CanBeConnectedTo(childTP);
            if (connect == TrackPiece.ConnectionType.None)
            {
               lastTP.UnInvertPath(true);
            }
         }

         return (connect != TrackPiece.ConnectionType.None);
      }

      if (tp == null)
      {
         return false;
      }

      if (!tp.CanHaveTrack)
      {
         return false;
      }

      if (tp.GetChildTrackPiece() != null)
      {
         return true;
      }

      // An empty cell that allows track defers to the worker team's rule for its terrain type.
      return WT.CanBuildOnTerrainType(tp.m_TerrainType);
   }

   public void SetChildTrackPiece(TrackPiece trackPiece)
   {
      // The first assignment fills the primary slot, and every later one overwrites the secondary
      // slot.
      if (m_ChildTrackPiece == null)
      {
         m_ChildTrackPiece = trackPiece;
      }
      else
      {
         m_SecondaryChildTrackPiece = trackPiece;
      }
   }

   public TrackPiece GetChildTrackPiece()
   {
      if (m_ChildTrackPiece == null)
      {
         return null;
      }
      if (m_SecondaryChildTrackPiece == null)
      {
         return m_ChildTrackPiece;
      }
      // With two pieces, the primary wins while it can be connected; otherwise the secondary is
      // returned.
      if (m_ChildTrackPiece.m_TrackCanBeConnected)
      {
         return m_ChildTrackPiece;
      }
      else
      {
         return m_SecondaryChildTrackPiece;
      }
   }

   bool AlreadyHaveGamePlayPlacedTrack(TrackPiece lastTP, TrackPiece.CurrentDirection dir)
   {
      if (m_ChildTrackPiece == null && m_SecondaryChildTrackPiece == null)
      {
         return false;
      }

      if (m_SecondaryChildTrackPiece == null)
      {
         return m_ChildTrackPiece.IsGamePlayPlacedTrack();
      }

      if (m_ChildTrackPiece.m_TrackCanBeConnected)
      {
         return m_ChildTrackPiece.IsGamePlayPlacedTrack();
      }

      return m_SecondaryChildTrackPiece.IsGamePlayPlacedTrack();
   }

   public TerrainPiece SwitchToBuildPrefab()
   {
      if (m_OnBuildReplacementPrefab != null)
      {
         // The copy takes the same parent, grid position and world position; the method returns
         // null when no replacement prefab is set.
         TerrainPiece TP = (TerrainPiece)Instantiate(m_OnBuildReplacementPrefab, transform.position, transform.rotation);
         TP.transform.parent = transform.parent;
         TP.OrgPosition = OrgPosition;
         ggTransform.SetPosition(TP.transform, transform.position);

         return TP;
      }

      return null;
   }

   public override bool Build(float f, bool canEndGame)
   {
      if (BuildHasStarted() && !m_CalledCreateOnBuildEffects)
      {
         CreateOnBuildEffects();
         m_CalledCreateOnBuildEffects = true;
      }

      // obe stays null when there is no replacement prefab or no OnBuildEffect component, so
      // nothing is spawned.
      if (obe != null)
      {
         obe.SpawnGameObjects(GetCurrentBuildPctAsAlpha());
      }
      return base.Build(f, canEndGame);
   }

   void CreateOnBuildEffects()
   {
      if (m_OnBuildReplacementPrefab == null)
      {
         return;
      }

      obe = gameObject.GetComponent<OnBuildEffect>();
   }

   public bool ContainsDynamicTrackPiece()
   {
      return m_ContainDynamicTrackPiece;
   }
}
