using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Chooser of a rewind pack bought in the store: one coin-pack row (PopupPurchaseCoinsOption) per
/// entry of m_GameLogicGlobalSettings.m_RewindsGCList, showing how many rewinds and the store price.
/// Yes stays greyed out until a row is picked. The owner sets the Yes/No delegates right after
/// Instantiate and on Yes buys GetIapKey() from the store.
/// </summary>
public class PopupBuyRewinds : PopupYesOrNo
{
	public GameLogicGlobalSettings			m_GameLogicGlobalSettings;
	public Texture2D						m_GreyedOutYesTexture;
	public List<PopupPurchaseCoinsOption>	m_PurchaseOptions;

	private Texture							m_YesTexture;
	private PopupPurchaseCoinsOption		m_CurrentlySelectedOption;

	void Start()
	{
		FixLayer();

		m_YesDelegate.m_CanUpdate = false;
		m_YesTexture = m_YesIcon.texture;
		m_YesIcon.texture = m_GreyedOutYesTexture;

		List<GameLogicGlobalSettings.RewindsGenContent> packs = m_GameLogicGlobalSettings.m_RewindsGCList;
		for (int i = 0; i < m_PurchaseOptions.Count; i++)
		{
			if (i >= packs.Count)
			{
				m_PurchaseOptions[i].gameObject.SetActive(false);
				continue;
			}

			// The row reads a rewind pack as it reads a coin pack: a quantity, a price and a store id.
			GameLogicGlobalSettings.CoinsGenContent pack = new GameLogicGlobalSettings.CoinsGenContent();
			pack.m_Desc = packs[i].m_Desc;
			pack.m_HowManyCoins = packs[i].m_HowManyRewinds;
			pack.m_HowMuchRealMoney = packs[i].m_HowMuchRealMoney;
			pack.m_ITunesProductId = packs[i].m_ITunesProductId;
			m_PurchaseOptions[i].Init(pack, PackTouched);
		}
	}

	void PackTouched(int idx, GameObject go)
	{
		foreach (PopupPurchaseCoinsOption row in m_PurchaseOptions)
		{
			bool chosen = row.m_Delegate.gameObject == go;
			row.GreyMeOut(!chosen);
			if (chosen)
				m_CurrentlySelectedOption = row;
		}

		m_YesIcon.texture = m_YesTexture;
		m_YesDelegate.m_CanUpdate = true;
	}

	public string GetIapKey()
	{
		return m_CurrentlySelectedOption.GetIapKey();
	}

	public int GetChosenRewinds()
	{
		return m_CurrentlySelectedOption.GetHowManyCoins();
	}

	public string GetChoiceAsString()
	{
		return m_CurrentlySelectedOption.GetOptionName();
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			m_NoDelegate.CallDelegate();
		}
	}
}
