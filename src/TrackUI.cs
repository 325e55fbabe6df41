/*
 * Tags a track overlay prefab with its straight or corner shape.
 */
using UnityEngine;


public class TrackUI : MonoBehaviour
{
    public enum TrackUIType{ Horizontal, Vertical, From12to3, From3to6, From6to9, From9to12};

    public TrackUIType m_Type;

}
