using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Full-screen tutorial pages shown one after the other: each tap shows the next one. After the
/// last page the owner's delegate is called, and the owner removes the pages; with no delegate
/// they remove themselves.
/// </summary>
public class TutorialPages : MonoBehaviour
{
	public delegate void OnLastPage();

	public OnLastPage		m_OnLastPageDelegate = null;

	public List<GameObject>	m_Pages;

	private int				m_CurrentPage = 0;
	private bool			m_TouchBegan = false;

	void Start()
	{
		ShowPage(0);
	}

	void ShowPage(int idx)
	{
		m_CurrentPage = idx;

		for (int i = 0; i < m_Pages.Count; i++)
		{
			m_Pages[i].SetActive(i == idx);
		}
	}

	void Update()
	{
		if (ggTouchManager.touchCount == 0)
			return;

		// Only a tap that began while the pages were up turns a page, so the touch that opened
		// them does not skip the first one.
		TouchPhase tp = ggTouchManager.GetTouchPhase(0);
		if (tp == TouchPhase.Began)
		{
			m_TouchBegan = true;
			return;
		}

		if (tp != TouchPhase.Ended || !m_TouchBegan)
			return;

		m_TouchBegan = false;

		if (m_CurrentPage + 1 < m_Pages.Count)
		{
			ShowPage(m_CurrentPage + 1);
			return;
		}

		// Last page read: no more touches are taken.
		enabled = false;

		if (m_OnLastPageDelegate != null)
		{
			m_OnLastPageDelegate();
		}
		else
		{
			Destroy(gameObject);
		}
	}
}
