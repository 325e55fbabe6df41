using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Chooser of a resource pack paid in coins (PopupBuyTrains, PopupHireWorkers): one row per pack,
/// showing how many resources for how many coins. Rows the wallet cannot pay stay inert and Yes
/// stays greyed out until a row is picked. The owner sets the prefab and the Yes/No delegates right
/// after Instantiate, and on Yes reads the choice and spends the coins.
/// </summary>
public abstract class PopupBuyResources : PopupYesOrNo
{
	public Texture2D						m_GreyedOutYesTexture;
	public List<PopupPurchaseCoinsOption>	m_PurchaseOptions;

	private Texture							m_YesTexture;
	private int								m_ChosenPack = -1;

	protected abstract int GetPackCount();
	protected abstract int GetPackResources(int pack);
	protected abstract int GetPackCoins(int pack);
	protected abstract string GetTypeAsString();

	void Start()
	{
		FixLayer();

		m_YesDelegate.m_CanUpdate = false;
		m_YesTexture = m_YesIcon.texture;
		m_YesIcon.texture = m_GreyedOutYesTexture;

		for (int i = 0; i < m_PurchaseOptions.Count; i++)
		{
			PopupPurchaseCoinsOption row = m_PurchaseOptions[i];
			if (i >= GetPackCount())
			{
				row.gameObject.SetActive(false);
				continue;
			}
			row.m_CoinQtyText.text = GetPackResources(i).ToString();
			row.m_RealCostText.text = GetPackCoins(i).ToString();
			row.m_Delegate.m_OnTouchedGUIDelegate = PackTouched;
			row.m_Delegate.m_CanUpdate = GetPackCoins(i) <= GameApplication.CoinScore;
		}
	}

	void PackTouched(int idx, GameObject go)
	{
		for (int i = 0; i < m_PurchaseOptions.Count; i++)
		{
			bool chosen = m_PurchaseOptions[i].m_Delegate.gameObject == go;
			m_PurchaseOptions[i].GreyMeOut(!chosen);
			if (chosen)
				m_ChosenPack = i;
		}

		m_YesIcon.texture = m_YesTexture;
		m_YesDelegate.m_CanUpdate = true;
	}

	public int GetChosenResourcesCount()
	{
		return GetPackResources(m_ChosenPack);
	}

	public int GetChosenCoinsCount()
	{
		return GetPackCoins(m_ChosenPack);
	}

	/// <summary>
	/// The pack's name in the purchase records, e.g. "Vacuum_3".
	/// </summary>
	public string GetChoiceAsString()
	{
		return GetTypeAsString() + "_" + GetChosenResourcesCount();
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			m_NoDelegate.CallDelegate();
		}
	}
}
