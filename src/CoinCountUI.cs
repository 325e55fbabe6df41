/*
 * Shows the coin total and mirrors it to GameApplication.CoinScore. Awake loads the stored score
 * into the count and the text. Spend and both Save overloads write the count back, and Spend then
 * reloads it so the text matches.
 */
using UnityEngine;

public class CoinCountUI : MonoBehaviour
{
	public GUIText		m_GuiText;
	int m_TotalCoinCount;
	Vector3		m_GuiTextScaleDefault;
	public float	m_GuiTextXScaleForVeryHighValue=0.13f;
	// Use this for initialization
	void Awake ()
	{
		m_GuiTextScaleDefault = m_GuiText.transform.localScale;
		Reset();
	}
	
	public void Reset()
	{
		m_TotalCoinCount = GameApplication.CoinScore;
		UpdateGuiText(m_TotalCoinCount);
	}

	public void UpdateGuiText(int i)
	{
		m_GuiText.text = i.ToString();
		// Above 1,000,000 only the X scale shrinks to m_GuiTextXScaleForVeryHighValue; otherwise
		// the scale recorded in Awake is used.
		m_GuiText.transform.localScale = new Vector3(i>1000000?m_GuiTextXScaleForVeryHighValue:m_GuiTextScaleDefault.x, 
		                                             m_GuiTextScaleDefault.y, 
		                                             m_GuiTextScaleDefault.z);
	}

	public bool IsVisible()
	{
		return m_GuiText.enabled;
	}

	public void Show(bool b)
	{
		m_GuiText.enabled = b;
		ggGameObject.SetActiveRecursivelyOK(gameObject, b);
	}

	public bool CanSpend(int howManyCoins)
	{
		return howManyCoins <= m_TotalCoinCount;
	}

	public void Spend(int howManyCoins)
	{
		m_TotalCoinCount -= howManyCoins;
		StoreTotalCoinCount();
		Reset();
	}

	public void Save()
	{
		// Reads the count back from the displayed text, so the text must hold a plain integer or
		// int.Parse throws.
		m_TotalCoinCount = int.Parse(m_GuiText.text);
		StoreTotalCoinCount();
	}

	public void Save(int i)
	{
		m_TotalCoinCount = i;
		StoreTotalCoinCount();
	}

	void StoreTotalCoinCount()
	{
		GameApplication.CoinScore = m_TotalCoinCount;
	}

	public int GetTotalCoinCount()
	{
		return m_TotalCoinCount;
	}


}
