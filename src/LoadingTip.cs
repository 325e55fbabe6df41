/*
 * A popup tip that decides whether it may be picked at random.
 */
using UnityEngine;


public class LoadingTip : Popup 
{
    public bool m_CanBeRandomlyUsed = true;

    public int m_MinimumStarNeeded;
    public Worker m_WorkerPrefab = null;
    public Train m_TrainPrefab = null;

    public GUIText m_ChildGuiText = null;

    public int    getTextLength()
    {
        return m_ChildGuiText.text.Length;
    }

    /// <summary>
    /// Checks in order: the opt-out flag, then the worker prefab's unlock state, then the train
    /// prefab's; only when neither prefab is set does the star count decide, e.g. 9 stars against a
    /// minimum of 10 is invalid.
    /// </summary>
    public    bool    IsValid()
    {
        if (!m_CanBeRandomlyUsed)
            return false;

        if (m_WorkerPrefab != null)
        {
            bool isLocked = GameApplication.GetWorkerLocked(m_WorkerPrefab.GetTypeAsString());
            return !isLocked;
        }

        if (m_TrainPrefab != null)
        {
            bool isLocked = GameApplication.GetTrainLocked(m_TrainPrefab.GetTypeAsString());
            return !isLocked;
        }

        return GameApplication.StarCount >= m_MinimumStarNeeded;
    }
}
