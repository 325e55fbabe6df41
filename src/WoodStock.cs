using UnityEngine;
using System.Collections;

/// <summary>
/// Wood counter shown as a GUIText number beside an icon. Track pieces are paid from it; when it
/// cannot pay, GameLogic charges coins instead and makes the counter blink until wood comes in.
/// </summary>
public class WoodStock : MonoBehaviour
{
	private int m_CurrentWood = 0;

	public GUIText m_GuiText;
	public GUITexture m_GuiTexture;

	private bool m_Shown = true;
	private bool m_Blinking = false;

	void UpdateText()
	{
		m_GuiText.text = m_CurrentWood.ToString();
	}

	// ---------------------------------------------------------------
	public void Init(int a_StartupWoodStock)
	{
		m_CurrentWood = a_StartupWoodStock;
		UpdateText();
	}

	// ---------------------------------------------------------------
	public int GetCurrent()
	{
		return m_CurrentWood;
	}

	// ---------------------------------------------------------------
	/// <summary>
	/// Returns false, and takes nothing, when there is not enough wood left.
	/// </summary>
	public bool Spend(int howMuch)
	{
		if (m_CurrentWood < howMuch)
			return false;

		m_CurrentWood -= howMuch;
		UpdateText();
		return true;
	}

	// ---------------------------------------------------------------
	public void Collect(int howMuch)
	{
		if (howMuch == 0)
			return;

		m_CurrentWood += howMuch;
		UpdateText();

		// New wood ends the out-of-wood warning.
		if (m_Blinking)
		{
			m_Blinking = false;
			StopAllCoroutines();
			m_GuiText.enabled = m_Shown;
		}
	}

	// ---------------------------------------------------------------
	/// <summary>
	/// The text goes off and on every blinkDuration seconds until wood is collected. A call while
	/// it already blinks changes nothing.
	/// </summary>
	public void StartBlinking(float blinkDuration)
	{
		if (m_Blinking)
			return;

		m_Blinking = true;
		StartCoroutine(BlinkCo(blinkDuration));
	}

	IEnumerator BlinkCo(float blinkDuration)
	{
		while (true)
		{
			yield return new WaitForSeconds(blinkDuration);
			m_GuiText.enabled = false;

			yield return new WaitForSeconds(blinkDuration);
			m_GuiText.enabled = m_Shown;
		}
	}

	// ---------------------------------------------------------------
	public void ShowMe(bool b)
	{
		m_Shown = b;
		m_GuiTexture.enabled = b;
		m_GuiText.enabled = b;
	}
}
