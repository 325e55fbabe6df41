using UnityEngine;
using System.Collections;

/// <summary>
/// Tutorial bubble of a level. GameLogic shows and hides it (ShowTutorial) and owns everything
/// around it: the OK button of GameUI and its delegate, the touch that dismisses a tutorial with
/// no OK button after the cooldown, and pausing the train. The bubble itself only appears and
/// goes: Hide shrinks it away, HideFinish switches it off at once.
/// A tutorial that has not been shown switches itself off at its start.
/// </summary>
public class Tutorial : MonoBehaviour
{
	public bool		m_ForceShowTrainPowerUpIcon = false;	// shows the train power-up icon with this tutorial
	public bool		m_RequireOKButtonToBeTouched = true;	// false: any touch after the cooldown dismisses it, no OK button
	public bool		m_SilentMode = false;					// true: GameLogic shows no OK button and sets no delegate
	public float	m_HideDuration = 0.25f;

	private GameLogic	m_GameLogic = null;
	private bool		m_Shown = false;
	private bool		m_ScaleSaved = false;
	private Vector3		m_DefaultLocalScale;

	void Start()
	{
		if (!m_Shown)
		{
			gameObject.SetActive(false);
		}
	}

	public void SetGameLogic(GameLogic gl)
	{
		m_GameLogic = gl;
	}

	public void Show(GameLogic gl)
	{
		m_GameLogic = gl;

		SaveDefaultLocalScale();
		gameObject.SetActive(true);
		StopAllCoroutines();
		transform.localScale = m_DefaultLocalScale;

		m_Shown = true;
	}

	/// <summary>
	/// Starts hiding; HideFinish runs when the bubble has shrunk away, or earlier when GameLogic
	/// needs it gone.
	/// </summary>
	public void Hide()
	{
		if (!m_Shown)
			return;

		m_Shown = false;

		if (!gameObject.activeInHierarchy)
			return;

		StartCoroutine(HideCo());
	}

	IEnumerator HideCo()
	{
		// Real time, since a tutorial may be hidden while the game is paused.
		float startTime = Time.realtimeSinceStartup;
		float k = 0.0f;
		while (k < 1.0f)
		{
			k = (m_HideDuration > 0.0f) ? Mathf.Clamp01((Time.realtimeSinceStartup - startTime) / m_HideDuration) : 1.0f;
			transform.localScale = Vector3.Lerp(m_DefaultLocalScale, Vector3.zero, k);
			yield return null;
		}

		HideFinish();
	}

	public void HideFinish()
	{
		StopAllCoroutines();
		m_Shown = false;

		if (m_ScaleSaved)
		{
			transform.localScale = m_DefaultLocalScale;
		}
		gameObject.SetActive(false);
	}

	void SaveDefaultLocalScale()
	{
		if (m_ScaleSaved)
			return;

		m_DefaultLocalScale = transform.localScale;
		m_ScaleSaved = true;
	}
}
