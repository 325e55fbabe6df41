/*
 * Plays a looping animation clip for the worker's current state, picked at random from that
 * state's clip list, and plays a fresh clip after each full clip length while the state stays the
 * same. ChangeAnimState records the state, finds the first batch for it, follows a redirect to
 * another state if the batch is set to copy one, then plays a clip and restarts the timed replay
 * coroutine. Awake must run first to find the Animation component.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class WorkerAnimator : MonoBehaviour
{
  [Serializable]
  public class AnimationBatchPerState
  {
    public Worker.State m_State;
    public bool m_CopyOtherState;
    public Worker.State m_OtherState;
    public List<AnimationClip> m_AnimClipList;

    private int                   animIndexToPlay;
    private int                   previousAnimIndexToPlay = -1;
    private float                 prevTime;
    public float PlayRandomAnimClip( Animation anim ) {
        if( m_AnimClipList.Count > 1 ) {
          animIndexToPlay = UnityEngine.Random.Range( 0, m_AnimClipList.Count );
          // Avoids repeating the last clip by stepping to the next index and wrapping: with 3
          // clips and previous 2, a roll of 2 becomes 3, then 0; with one clip the index stays 0.
          if( animIndexToPlay == previousAnimIndexToPlay ) {
            animIndexToPlay++;
          }
          if( animIndexToPlay == m_AnimClipList.Count ) {
            animIndexToPlay = 0;
          }
        }
 
        anim.clip = m_AnimClipList[animIndexToPlay];
        anim.wrapMode = WrapMode.Loop;
        anim.Play();

        previousAnimIndexToPlay = animIndexToPlay;
        prevTime = Time.time;

        // The clip length is what the caller waits before playing this state again.
        return anim.clip.length;
    }
  }

  public List<AnimationBatchPerState> m_AnimationBatchPerStateList;

  private Animation             m_Anim;
  private Worker.State          currentState = Worker.State.None;

  private void Awake()
  {
    // find back animation component
    m_Anim = GetComponentInChildren<Animation>();
    if (m_Anim == null)
    {
      Debug.LogError("No animation component for " + gameObject.name);
      // An empty list means ChangeAnimState finds no batch, so the missing component is never
      // used.
      m_AnimationBatchPerStateList.Clear();
    }
  }

  private IEnumerator PrepareNextChangeState(float wait, Worker.State stateToPlayAgain)
  {
    // wait
    yield return new WaitForSeconds(wait);
    // then play the same state again if it is still current
    if (currentState == stateToPlayAgain)
      ChangeAnimState(stateToPlayAgain);
  }

  public void ChangeAnimState(Worker.State state)
  {
	  currentState = state;

    foreach (var batch in m_AnimationBatchPerStateList)
    {
      if (batch.m_State == state)
      {
        if (batch.m_CopyOtherState)
        {
          // The recursive call sets currentState to the other state, so the replay timer checks
          // against that state.
          ChangeAnimState(batch.m_OtherState);
          return;
        }

        float animClipLength = batch.PlayRandomAnimClip(m_Anim);
        // Stops any pending replay from an earlier state so only one timer runs.
        StopAllCoroutines();
        StartCoroutine(PrepareNextChangeState(animClipLength, state));

        return;
      }
    }
  }
}
