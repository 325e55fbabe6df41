/*
 * Drives a legacy Animation for the train. Start registers it with the Train on the same object,
 * loops the move clip and layers the cabin clip additively. Train then toggles playback through
 * PlayAnimations and sets the move-clip speed through UpdateMoveAnimSpeed, and it skips both calls
 * until Start has run.
 */
using UnityEngine;

public class TrainAnimator : MonoBehaviour 
{
	public Animation m_Animation;
	public AnimationClip m_MoveAnimClip;
	public AnimationClip m_CabinAnimClip;

	AnimationState m_MoveAnimState;
	AnimationState m_CabinAnimState;

	public float m_TrainToAnimSpeedConverter = 0.75f;
	public float m_MinimumMoveAnimStateSpeed = 1.0f;

	// Use this for initialization
	void Start () 
	{
		gameObject.GetComponent<Train>().SetTrainAnimator(this);
		
		m_Animation.clip = m_MoveAnimClip;
		
		// get the motion state
		m_MoveAnimState = m_Animation[m_MoveAnimClip.name];
		m_CabinAnimState = m_Animation[m_CabinAnimClip.name]; 
		
		m_MoveAnimState.speed = 1;
		m_CabinAnimState.speed = 1; // 2 = 2x animation speed
		
		m_CabinAnimState.blendMode = AnimationBlendMode.Additive;
		
		m_Animation.wrapMode = WrapMode.Loop;
	}

	public void PlayAnimations(bool b)
	{
		if (b)
		{
			m_Animation.Play();
			// The additive cabin layer plays the assigned cabin clip.
			m_Animation.Blend(m_CabinAnimClip.name, 1.0f);
		}
		else
		{
			m_Animation.Stop();
		}
	}

	public void UpdateMoveAnimSpeed(float newTrainSpeed)
	{
		// Example: speed 4 with the defaults gives 1 + 4 * 0.75 = 4, and a stopped train still
		// animates at 1.
		m_MoveAnimState.speed = m_MinimumMoveAnimStateSpeed + newTrainSpeed * m_TrainToAnimSpeedConverter;
	}
}
