using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Chooser of a train pack paid in coins: one row per entry of m_TrainPrefab's
/// m_ResourcePurchaseOption, showing how many trains for how many coins. Rows the wallet cannot pay
/// stay inert and Yes stays greyed out until a row is picked. The owner sets m_TrainPrefab and the
/// Yes/No delegates right after Instantiate, and on Yes reads the choice and spends the coins.
/// </summary>
public class PopupBuyTrains : PopupYesOrNo
{
	public Train							m_TrainPrefab;
	public Texture2D						m_GreyedOutYesTexture;
	public List<PopupPurchaseCoinsOption>	m_PurchaseOptions;

	private Texture							m_YesTexture;
	private int								m_ChosenPack = -1;

	void Start()
	{
		FixLayer();

		m_YesDelegate.m_CanUpdate = false;
		m_YesTexture = m_YesIcon.texture;
		m_YesIcon.texture = m_GreyedOutYesTexture;

		List<Train.ResourcePurchaseOption> packs = m_TrainPrefab.m_ResourcePurchaseOption;
		for (int i = 0; i < m_PurchaseOptions.Count; i++)
		{
			PopupPurchaseCoinsOption row = m_PurchaseOptions[i];
			if (i >= packs.Count)
			{
				row.gameObject.SetActive(false);
				continue;
			}
			row.m_CoinQtyText.text = packs[i].m_HowManyResources.ToString();
			row.m_RealCostText.text = packs[i].m_HowManyCoins.ToString();
			row.m_Delegate.m_OnTouchedGUIDelegate = PackTouched;
			row.m_Delegate.m_CanUpdate = packs[i].m_HowManyCoins <= GameApplication.CoinScore;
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
		return m_TrainPrefab.m_ResourcePurchaseOption[m_ChosenPack].m_HowManyResources;
	}

	public int GetChosenCoinsCount()
	{
		return m_TrainPrefab.m_ResourcePurchaseOption[m_ChosenPack].m_HowManyCoins;
	}

	/// <summary>
	/// The pack's name in the purchase records, e.g. "Vacuum_3".
	/// </summary>
	public string GetChoiceAsString()
	{
		return m_TrainPrefab.GetTypeAsString() + "_" + GetChosenResourcesCount();
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			m_NoDelegate.CallDelegate();
		}
	}
}
