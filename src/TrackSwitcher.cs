/*
 * Flips a track switch: it refuses while a train is on any child piece, disconnects the connected
 * child from the Track, plays every move animation below it, and schedules each child piece to
 * toggle connectability once the longest animation ends.
 */
using UnityEngine;

public class TrackSwitcher : MonoBehaviour
{
    public ggEventListHolder  m_EventsToPlayWhenSwitched;


    /// <summary>
    /// Refuses and returns false while any child is under a train. Otherwise the connected piece
    /// is disconnected first.
    /// </summary>
    public bool Switch(GameLogic gl, bool playSoundsEvents)
    {
        bool hasATrackPieceInUse = false;
        for (int iChild = 0; iChild < transform.childCount; iChild++)
        {
            GameObject go = transform.GetChild(iChild).gameObject;
            TrackPiece tp = go.GetComponent<TrackPiece>();

            if ( tp==null ) 
                continue;
			
            if( tp.CurrentlyUsedByTrain==true )
            {
                hasATrackPieceInUse=true;
            }
        }

        if( hasATrackPieceInUse ) 
            return false;

        TrackPiece tpToRemoveUsedState = GetConnectedTrackPiece();

        if (tpToRemoveUsedState != null)
        {
            gl.GetTrack().RemoveConnectedTrackPiece(tpToRemoveUsedState);
        }

        // Let's switch all.
        float totalDuration = 0.0f;
        // Moves come from the whole hierarchy, while track pieces come only from direct children.
        ggMoveGameObject[] moveGoArray = gameObject.GetComponentsInChildren<ggMoveGameObject>();
        foreach (ggMoveGameObject moveGOPtr in moveGoArray)
        {
            totalDuration = Mathf.Max(totalDuration, moveGOPtr.Duration );
            moveGOPtr.InitPlay();
            moveGOPtr.FNC_Play();
        }
        
        for ( int iChild = 0 ; iChild < transform.childCount; iChild++ )
        {
            GameObject go = transform.GetChild(iChild).gameObject;
            TrackPiece tp = go.GetComponent<TrackPiece>();

            if ( tp==null ) 
                continue;

            tp.ChangeCanBeConnectedStateIn(totalDuration,gl);
        }
        
        if( playSoundsEvents && m_EventsToPlayWhenSwitched!=null )
            m_EventsToPlayWhenSwitched.Apply();
        
        return true;
    }

    /// <summary>
    /// First direct child marked connected, or null.
    /// </summary>
    TrackPiece GetConnectedTrackPiece()
    {
        for ( int iChild = 0 ; iChild < transform.childCount; iChild++ )
        {
            GameObject go = transform.GetChild(iChild).gameObject;
            TrackPiece tp = go.GetComponent<TrackPiece>();

            if ( tp==null ) 
                continue;

            if( tp.IsConnected() )
                return tp;
        }

        return null;
    }
}
