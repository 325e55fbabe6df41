/*
 * Scales m_TargetTransform, or this object when none is set, by a per-axis multiplier, and divides
 * instead when m_InvertMode is true. The target is fixed in Awake. Scaling runs in Start when
 * m_ScaleAtStartup is set, or on later FNC_Scale calls, as a tween or instantly when m_Duration is
 * not positive.
 */
using UnityEngine;
using Holoville.HOTween;

public class TransformScaler : MonoBehaviour 
{
	public Transform m_TargetTransform = null;
	
	public bool m_ScaleAtStartup = true;
	public Transform FOR_TWEEN_TransformToScale;
	public Vector3 m_ScaleMultiplier = new Vector3(2.0f, 2.0f, 2.0f);
	public float m_Duration = 1.0f;
	public EaseType m_EaseType = EaseType.EaseInOutQuad;
	
	public bool m_InvertMode = false;
	private Tweener currentTweener;

	void Awake ()
	{
		FOR_TWEEN_TransformToScale = m_TargetTransform != null ? m_TargetTransform : transform;
	}

	void Start () 
	{
		if (m_ScaleAtStartup)
			FNC_Scale ();
	}

    public void FNC_ScaleThenToggleInvertMode()
    {
        FNC_Scale();
        m_InvertMode = !m_InvertMode;
    }

	/// <summary>
	/// Works from the current scale, so repeated calls compound, and a call made mid-tween starts
	/// from the partial scale. Example: scale 1 with multiplier 2 gives 2, and the next
	/// FNC_ScaleThenToggleInvertMode call divides back to 1.
	/// </summary>
	public void FNC_Scale ()
	{
		Vector3 origScale = FOR_TWEEN_TransformToScale.localScale;
		Vector3 targetScale = new Vector3(
			m_InvertMode ? origScale.x / m_ScaleMultiplier.x : origScale.x * m_ScaleMultiplier.x,
			m_InvertMode ? origScale.y / m_ScaleMultiplier.y : origScale.y * m_ScaleMultiplier.y,
			m_InvertMode ? origScale.z / m_ScaleMultiplier.z : origScale.z * m_ScaleMultiplier.z);

		if (m_Duration > 0)
		{
			currentTweener = HOTween.To(FOR_TWEEN_TransformToScale, m_Duration, new TweenParms().Prop("localScale", targetScale, false).Ease(m_EaseType));
		}
		else
		{
			FOR_TWEEN_TransformToScale.localScale = targetScale;
		}
	}
	
}
