/*
 * Makes a transform hop: Play tweens the local position by m_LocalPos, pauses, then tweens by the
 * negated offset, so in relative mode it lands where it began. When m_Repeat is set, every Play
 * schedules PlayCo, which waits a random delay in the timer range and calls Play again, forming an
 * endless chain.
 */
using UnityEngine;
using Holoville.HOTween;
using System.Collections;

public class TransformJumper : MonoBehaviour 
{
	public float m_DurationPause = 0.0f;
	public float m_DurationUp = 0.5f;
	public float m_DurationDown = 0.25f;
	public EaseType m_EaseUp = EaseType.EaseInOutQuad;
	public EaseType m_EaseDown = EaseType.EaseOutBounce;
	public Vector3 m_LocalPos = new Vector3(0,0.05f,0);
	public bool m_Relative = true;
	public bool m_PlayAsStartup = true;

	public bool m_Repeat = true;
	public float m_RepeatTimerMin = 2.5f;
	public float m_RepeatTimerMax = 7.5f;

	/// <summary>
	/// With neither flag set, nothing plays until Play is called. Each outside Play call while
	/// m_Repeat is true starts one more chain.
	/// </summary>
	void Start () 
	{
		if (m_PlayAsStartup)
			Play ();
		else if (m_Repeat)
			StartCoroutine (PlayCo ());
	}

	IEnumerator PlayCo ()
	{
		yield return new WaitForSeconds (Random.Range (m_RepeatTimerMin, m_RepeatTimerMax));
		Play ();
	}
	
	public void Play()
	{
		Sequence s = new Sequence(new SequenceParms());
		s.Append(HOTween.To(transform, m_DurationUp, new TweenParms().Prop("localPosition", m_LocalPos, m_Relative).Ease(m_EaseUp)));
		s.AppendInterval(m_DurationPause);
		s.Append(HOTween.To(transform, m_DurationDown, new TweenParms().Prop("localPosition", -m_LocalPos, m_Relative).Ease(m_EaseDown)));
		s.Play();

		if (m_Repeat)
			StartCoroutine (PlayCo ());
	}
}
