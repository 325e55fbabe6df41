/*
 * Holds candidate track pieces and picks one whose local path starts at a given point heading a
 * given way, falling back to a reversed match, or finds one by name.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrackPieceSet : MonoBehaviour
{
    public List<TrackPiece> m_Set = new List<TrackPiece>(4);

    #region Preview

    /// <summary>
    /// Uses Unity's approximate Vector3 equality, and the heading is compared to the normalized end
    /// point itself. inverted is written only on a reversed match; null means neither pass matched.
    /// </summary>
    public TrackPiece FindTrackPiece( Vector3 lastTPendPosition, TrackPiece.CurrentDirection toDir, ref bool inverted)
    {
        // Normal condition
        foreach(TrackPiece tp in m_Set)
        {
        	Vector3 tpStart = tp.GetLocalPathStart();
            Vector3 tpEnd = tp.GetLocalPathEnd();
        	Vector3 tpDir = tpEnd.normalized;
        	Vector3	wantedDir = TrackPiece.GetPosition(toDir);
        	
            if (tpStart == lastTPendPosition && wantedDir==tpDir )
                return tp;
        }		

        // Case where the trackpiece is inverted.
        foreach(TrackPiece tp in m_Set)
        {
            Vector3 tpEnd = tp.GetLocalPathEnd();
            Vector3 tpDir = tp.GetLocalPathStart().normalized;
        	Vector3	wantedDir = TrackPiece.GetPosition(toDir);
        	
            if (tpEnd == lastTPendPosition && wantedDir==tpDir )
            {
                inverted = true;
                return tp;
            }
        }	
    	
        return null;
    }
    #endregion

    /// <summary>
    /// Returns the first piece whose name contains s, case-sensitive.
    /// </summary>
    public GameObject FindGO(string s)
    {
        foreach (TrackPiece tp in m_Set)
        {
            if (tp.name.Contains(s))
                return tp.gameObject;
        }
        return null;
    }




}
