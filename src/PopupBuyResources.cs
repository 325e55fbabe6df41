using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Chooser of a resource pack: one row per pack, and Yes stays greyed out until a row is picked.
/// Packs paid in coins (PopupBuyTrains, PopupHireWorkers) show how many resources for how many
/// coins, and rows the wallet cannot pay stay inert; PopupBuyRewinds' packs are bought in the store.
/// The owner sets the prefab and the Yes/No delegates right after Instantiate, and on Yes reads the
/// choice.
/// </summary>
public abstract class PopupBuyResources : PopupYesOrNo
{
	public Texture2D						m_GreyedOutYesTexture;
	public List<PopupPurchaseCoinsOption>	m_PurchaseOptions;

	private Texture							m_YesTexture;
	protected int							m_ChosenPack = -1;

	protected abstract int GetPackCount();
	protected abstract int GetPackResources(int pack);
	protected abstract int GetPackCoins(int pack);

	/// <summary>
	/// The pack's name in the purchase records, e.g. "Vacuum_3" for a coin pack.
	/// </summary>
	public abstract string GetChoiceAsString();

	void Start()
	{
		FixLayer();

		m_YesDelegate.m_CanUpdate = false;
		m_YesTexture = m_YesIcon.texture;
		m_YesIcon.texture = m_GreyedOutYesTexture;

		for (int i = 0; i < m_PurchaseOptions.Count; i++)
		{
			if (i >= GetPackCount())
			{
				m_PurchaseOptions[i].gameObject.SetActive(false);
				continue;
			}
			InitRow(m_PurchaseOptions[i], i);
		}
	}

	protected virtual void InitRow(PopupPurchaseCoinsOption row, int pack)
	{
		row.m_CoinQtyText.text = GetPackResources(pack).ToString();
		row.m_RealCostText.text = GetPackCoins(pack).ToString();
		row.m_Delegate.m_OnTouchedGUIDelegate = PackTouched;
		row.m_Delegate.m_CanUpdate = GetPackCoins(pack) <= GameApplication.CoinScore;
	}

	protected void PackTouched(int idx, GameObject go)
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

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			m_NoDelegate.CallDelegate();
		}
	}
}
