/*
 * Passes a spawn request on to a ggEventListHolder, either applying it directly or passing a time
 * through ApplyUsingDelayAsTime; without a holder, nothing happens.
 */
using UnityEngine;

[System.Serializable]
public class GameObjectTransformPair
{
    public Transform tr;
    public GameObject prefab;
}

public class OnBuildEffect : MonoBehaviour
{
    public ggEventListHolder m_Events = null;

    public void SpawnGameObjects()
    {
        if (m_Events == null)
        {
            return;
        }

        m_Events.Apply();
    }

    public void SpawnGameObjects(float f)
    {
        if (m_Events == null)
        {
            return;
        }

        m_Events.ApplyUsingDelayAsTime(f);
    }
}
