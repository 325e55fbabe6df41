/// <summary>
/// Chooser of a rewind pack bought in the store: one row per entry of
/// m_GameLogicGlobalSettings.m_RewindsGCList, showing how many rewinds and the store price. On Yes
/// the owner buys GetIapKey() from the store.
/// </summary>
public class PopupBuyRewinds : PopupBuyResources
{
	public GameLogicGlobalSettings			m_GameLogicGlobalSettings;

	protected override int GetPackCount()
	{
		return m_GameLogicGlobalSettings.m_RewindsGCList.Count;
	}

	protected override int GetPackResources(int pack)
	{
		return m_GameLogicGlobalSettings.m_RewindsGCList[pack].m_HowManyRewinds;
	}

	// Rewinds are bought in the store, not with coins.
	protected override int GetPackCoins(int pack)
	{
		return 0;
	}

	protected override void InitRow(PopupPurchaseCoinsOption row, int pack)
	{
		// The row reads a rewind pack as it reads a coin pack: a quantity, a price and a store id.
		GameLogicGlobalSettings.RewindsGenContent rewinds = m_GameLogicGlobalSettings.m_RewindsGCList[pack];
		GameLogicGlobalSettings.CoinsGenContent content = new GameLogicGlobalSettings.CoinsGenContent();
		content.m_Desc = rewinds.m_Desc;
		content.m_HowManyCoins = rewinds.m_HowManyRewinds;
		content.m_HowMuchRealMoney = rewinds.m_HowMuchRealMoney;
		content.m_ITunesProductId = rewinds.m_ITunesProductId;
		row.Init(content, PackTouched);
	}

	public string GetIapKey()
	{
		return m_PurchaseOptions[m_ChosenPack].GetIapKey();
	}

	public int GetChosenRewinds()
	{
		return GetChosenResourcesCount();
	}

	public override string GetChoiceAsString()
	{
		return m_PurchaseOptions[m_ChosenPack].GetOptionName();
	}
}
