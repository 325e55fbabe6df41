using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


/// <summary>
/// Handles playing voice for worker (randomly chosen by terrain type)
/// </summary>
public class WorkerAudioBank : MonoBehaviour
{
  [Serializable]
  public class WorkerAudioSet
  {
    public TerrainPiece.TerrainType m_Type;
    public List <AudioClip>         m_AudioClipList;

    private int                     m_PreviouslyPlayed = -1;

    public void Play( float pitch )
    {
      // Rerolls until the pick differs from the last one; this only runs with more than one clip,
      // otherwise the loop would never end.
      int idxClipToPlay = UnityEngine.Random.Range(0, m_AudioClipList.Count);

      // check to insure the same audio is not played twice in a row
      if (m_AudioClipList.Count > 1 && m_PreviouslyPlayed != -1 && m_PreviouslyPlayed == idxClipToPlay)
        while (m_PreviouslyPlayed == idxClipToPlay)
          idxClipToPlay = UnityEngine.Random.Range(0, m_AudioClipList.Count);

      ggAudioManager.Instance.Play(m_AudioClipList[idxClipToPlay], pitch, ggAudioManager.eAudioType.Voice);

      m_PreviouslyPlayed = idxClipToPlay;
    }
  }

  public List<WorkerAudioSet>   m_SetList;
  /// <summary>
  /// The same pitch applies to every set.
  /// </summary>
  public float                  m_VoicePitch = 1.375f;

  /// <summary>
  /// Only the first set matching the terrain plays; no match stays silent.
  /// </summary>
  public void Play(TerrainPiece.TerrainType tp)
  {
    foreach (var set in m_SetList)
    {
      if (set.m_Type == tp)
      {
        set.Play(m_VoicePitch);
        return;
      }
    }
  }
}
