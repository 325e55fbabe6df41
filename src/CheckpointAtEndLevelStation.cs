/*
 * Reports the train's arrival at the end-level station to the game logic, then plays the
 * configured event list if one is set.
 */
using UnityEngine;

public class CheckpointAtEndLevelStation : MonoBehaviour {

    public ggEventListHolder m_EventsToPlayWhenTrainReachesThisCheckpoint;
    
    public void Collect(GameLogic gl)
    {
        gl.ReachedEndLevelStation();
        
        if (m_EventsToPlayWhenTrainReachesThisCheckpoint == null)
        {
            return;
        }
     
        m_EventsToPlayWhenTrainReachesThisCheckpoint.Apply();
    }
}
