/*
 * Station checkpoint: Collect turns off this object's collider so it reacts only once, then
 * applies the checkpoint's event list when one is assigned.
 */
using UnityEngine;
using System.Collections;

public class PassengerSlotAtStation : MonoBehaviour {
    public ggEventListHolder m_EventsToPlayWhenTrainReachesThisCheckpoint = null;
    
    public void Collect(float waitBeforeSuicide, GameLogic gl) {
        collider.enabled = false;
        if(m_EventsToPlayWhenTrainReachesThisCheckpoint == null) {
            return;
        }
        
        m_EventsToPlayWhenTrainReachesThisCheckpoint.Apply();
    }

    IEnumerator SuicideCo(float wait) {
        yield return new WaitForSeconds(wait);
        Destroy(gameObject);
    }
}
