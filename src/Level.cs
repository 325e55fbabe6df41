/*
 * Holds a level's layout settings and an index of its terrain pieces by row, and looks up track
 * and terrain pieces while building. Each terrain piece goes into the row given by the integer
 * part of OrgPosition.y and is found within that row by the integer part of OrgPosition.x.
 * InitTerrainPieceRows must run before any piece is registered, and InitSets before any set
 * lookup. Once a secondary track set is chosen, it handles every track lookup in place of the
 * primary set.
 */
using UnityEngine;
using System.Collections.Generic;


public class Level : MonoBehaviour
{
    [System.Serializable]
    public class TerrainPieceRow
    {
        /// <summary>
        /// Entries stay in the order they were registered, so a list index is not an x coordinate;
        /// Find scans for the matching x.
        /// </summary>
        private List<TerrainPiece> row;

        public TerrainPieceRow(int i)
        {
            row = new List<TerrainPiece>(i);
        }

        public void Add(TerrainPiece TP)
        {
            row.Add(TP);
        }

        public int GetCount()
        {
            return row.Count;
        }

        public TerrainPiece Get(int idx)
        {
            return row[idx];
        }

        /// <summary>
        /// Returns the first piece whose truncated x equals x (e.g. OrgPosition.x 3.7 matches 3),
        /// or null if none does.
        /// </summary>
        public TerrainPiece Find(int x)
        {
            foreach (TerrainPiece entry in row)
            {
                Vector2 trnpos = entry.OrgPosition;
                if ((int)trnpos.x == x)
                    return entry;
            }
            return null;
        }

        /// <summary>
        /// Replaces only the first entry that is the same object; if tP is absent, nothing changes.
        /// </summary>
        public void Replace(TerrainPiece tP, TerrainPiece newTP)
        {
            for (int i = 0; i < row.Count; i++)
            {
                if (row[i] == tP)
                {
                    row[i] = newTP;
                    return;
                }
            }
        }

        /// <summary>
        /// par1 is a list index, not an x coordinate.
        /// </summary>
        public void Set(int par1, TerrainPiece newTP)
        {
            row[par1] = newTP;
        }
    }

    public int m_Width = 7;
    public int m_Depth = 20;
    public int m_EdgeSize = 1;
    public TrackPiece m_StartTrack = null;
    public int m_StartTrackOffset = 0;

    public Vector3 m_GapBetweenEachPieceWhenEditing = new Vector3(10.0f, 10.0f, 10.0f);

    TerrainPieceSet m_TerrainSet;
    TerrainPieceSet m_EdgeTerrainSet;
    TrackPieceSet m_TrackSet;
    List<TrackPieceSet> m_SecondaryTrackSetList;
    CollectableSetSet m_CollectableSetSet;
    ExtraGOSet m_ExtraGOSet;
    GameLogic m_GameLogic;
    bool m_Valid;

    List<TerrainPieceRow> m_TerrainPieceRows;

    TrackPieceSet m_SecondaryTrackSet;

    public void SetGameLogic(GameLogic gl)
    {
        m_GameLogic = gl;
    }

    /// <summary>
    /// Copies only the editable layout fields; the sets, rows and GameLogic link stay as they are.
    /// </summary>
    public void CopyParameters(Level ourLevelComp)
    {
        m_Width = ourLevelComp.m_Width;
        m_Depth = ourLevelComp.m_Depth;
        m_EdgeSize = ourLevelComp.m_EdgeSize;
        m_GapBetweenEachPieceWhenEditing = ourLevelComp.m_GapBetweenEachPieceWhenEditing;
        m_StartTrack = ourLevelComp.m_StartTrack;
        m_StartTrackOffset = ourLevelComp.m_StartTrackOffset;
    }

    public bool Valid
    {
        get { return m_Valid; }
        set { m_Valid = value; }
    }

    public TerrainPiece GetDefaultTerrainPrefab()
    {
        // The first entry in the terrain set serves as the default.
        return m_TerrainSet.m_Set[0];
    }
    
    public void InitTerrainPieceRows()
    {
        // m_Depth is only an initial capacity; rows are added in RegisterTerrainPiece.
        m_TerrainPieceRows = new List<TerrainPieceRow>(m_Depth);
    }
    
    public TrackPiece FindTrackPiece(Vector3 lastTPendPosition, TrackPiece.CurrentDirection toDir, ref bool inverted)
    {
        if (m_SecondaryTrackSet != null)
            return m_SecondaryTrackSet.FindTrackPiece(lastTPendPosition, toDir, ref inverted);

        return m_TrackSet.FindTrackPiece(lastTPendPosition, toDir, ref inverted);
    }

    public void UseSecondaryTrackSet(TrackPieceSet a_ReplacementTrackPieceSetPrefab)
    {
        m_SecondaryTrackSet = a_ReplacementTrackPieceSetPrefab;
    }
    
    public void RegisterTerrainPiece(TerrainPiece piece)
    {
        int zi = (int) piece.OrgPosition.y;
        // Adds empty rows up to the piece's row; e.g. with 2 rows and y 4, rows 2, 3 and 4 are
        // added, so skipped rows stay empty.
        while (m_TerrainPieceRows.Count <= zi)
        {
            m_TerrainPieceRows.Add(new TerrainPieceRow(m_Width));
        }
        m_TerrainPieceRows[zi].Add(piece);
    }
    
    public void ReplaceTerrainPiece(TerrainPiece tP, TerrainPiece newTP)
    {
        Vector2 trnpos1 = tP.OrgPosition;
        int zi = (int)trnpos1.y;
        m_TerrainPieceRows[zi].Replace(tP, newTP);

        // Collectable sets under the old piece are moved to the new one before the old piece is
        // destroyed, so they outlive it.
        CollectableSet[] colSets = tP.gameObject.GetComponentsInChildren<CollectableSet>();
        foreach (CollectableSet entry in colSets)
        {
            entry.gameObject.transform.parent = newTP.transform;
        }

        Destroy(tP.gameObject);
    }
    
    public TerrainPiece SetParentTerrainOnTrackPiece(TrackPiece trackPiece)
    {
        // Unlike FindTerrainPiece, this does not check the row range, so the track piece's row
        // must already exist; TP is null if no piece in that row matches x.
        int zi = (int) trackPiece.OrgPosition.y;
        TerrainPiece TP = m_TerrainPieceRows[zi].Find((int) trackPiece.OrgPosition.x);
        trackPiece.SetParentTerrainPiece(TP);
        return TP;
    }
    
    public void SwitchTerrainPiece(TrackPiece trackPiece, TerrainPiece TP)
    {
        TerrainPiece newTP = TP.SwitchToBuildPrefab();

        // When there is no build replacement, the track piece keeps its current parent terrain.
        if (newTP != null)
        {
            trackPiece.SetParentTerrainPiece(newTP);
            ReplaceTerrainPiece(TP, newTP);
        }
    }

    public TerrainPiece FindTerrainPiece(Vector2 pos)
    {
        int zi = (int)pos.y;

        // Negative or past-the-end rows return null instead of indexing the list.
        if (zi < 0)
            return null;

        if (zi >= m_TerrainPieceRows.Count)
            return null;

        TerrainPiece trn = m_TerrainPieceRows[zi].Find((int)pos.x);
        return trn;
    }
    
    public void InitSets(TerrainPieceSet a_TerrainSet, TerrainPieceSet a_EdgeTerrainSet, TrackPieceSet a_TrackSet, List<TrackPieceSet> a_SecondaryTrackSetList, CollectableSetSet a_CollectableSetSet, ExtraGOSet a_ExtraGOSet)
    {
        m_TerrainSet = a_TerrainSet;
        m_EdgeTerrainSet = a_EdgeTerrainSet;
        m_TrackSet = a_TrackSet;
        m_SecondaryTrackSetList = a_SecondaryTrackSetList;
        m_CollectableSetSet = a_CollectableSetSet;
        m_ExtraGOSet = a_ExtraGOSet;
    }

    void OnDrawGizmos()
    {
        if (m_GameLogic == null)
            return;

        if (!m_GameLogic.m_DebugDisplay)
            return;

        // Only when GameLogic's debug display flag is on does this draw radius-5 yellow wire
        // spheres on terrain pieces that cannot hold track.
        Gizmos.color = Color.yellow;
        float r = 5.0f;

        foreach (TerrainPieceRow row in m_TerrainPieceRows)
        {
            for (int i = 0; i < row.GetCount(); i++)
            {
                TerrainPiece TP = row.Get(i);
                if (!TP.CanHaveTrack)
                {
                    Gizmos.DrawWireSphere(TP.transform.position, r);
                }
            }
        }
    }
}
