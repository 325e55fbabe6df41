using UnityEngine;

/// <summary>
/// Power-up button that hires one more worker during the level. Each hire uses one of its
/// m_MaxUseCount uses; once they are gone the icon stays hidden.
/// </summary>
public class AddExtraWorkerIcon : PowerUpIcon
{
	public int		m_MaxUseCount = 1;

	private int		m_UsedCount = 0;

	public override void Use()
	{
		m_GameLogic.RequestExtraWorker();
	}

	public override void ShowMe(bool b)
	{
		base.ShowMe(b && m_UsedCount < m_MaxUseCount);
	}

	/// <summary>
	/// Called through GameLogic once a worker has really been hired, not when the chooser is
	/// cancelled.
	/// </summary>
	public void DecreaseCountUse()
	{
		m_UsedCount++;

		if (m_UsedCount >= m_MaxUseCount)
		{
			ShowMe(false);
		}
	}
}
