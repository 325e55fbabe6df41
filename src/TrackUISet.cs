/*
 * Inspector list of track overlay prefabs, sized for four entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrackUISet : MonoBehaviour
{
    public List<TrackUI> m_TrackUIList = new List<TrackUI>(4);
}
