using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Chooser of a worker pack paid in coins: one row per entry of m_WorkerPrefab's
/// m_ResourcePurchaseOption, showing how many workers for how many coins. Rows the wallet cannot pay
/// stay inert and Yes stays greyed out until a row is picked. The owner sets m_WorkerPrefab and the
/// Yes/No delegates right after Instantiate, and on Yes reads the choice and spends the coins.
/// </summary>
public class PopupHireWorkers : PopupYesOrNo
{
	public Worker							m_WorkerPrefab;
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

		List<Worker.ResourcePurchaseOption> packs = m_WorkerPrefab.m_ResourcePurchaseOption;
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
		return m_WorkerPrefab.m_ResourcePurchaseOption[m_ChosenPack].m_HowManyResources;
	}

	public int GetChosenCoinsCount()
	{
		return m_WorkerPrefab.m_ResourcePurchaseOption[m_ChosenPack].m_HowManyCoins;
	}

	/// <summary>
	/// The pack's name in the purchase records, e.g. "BridgeBuilder_3".
	/// </summary>
	public string GetChoiceAsString()
	{
		return m_WorkerPrefab.GetTypeAsString() + "_" + GetChosenResourcesCount();
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			m_NoDelegate.CallDelegate();
		}
	}
}
