/// <summary>
/// Chooser of a train pack paid in coins: one row per entry of m_TrainPrefab's m_ResourcePurchaseOption.
/// </summary>
public class PopupBuyTrains : PopupBuyResources
{
	public Train							m_TrainPrefab;

	protected override int GetPackCount()
	{
		return m_TrainPrefab.m_ResourcePurchaseOption.Count;
	}

	protected override int GetPackResources(int pack)
	{
		return m_TrainPrefab.m_ResourcePurchaseOption[pack].m_HowManyResources;
	}

	protected override int GetPackCoins(int pack)
	{
		return m_TrainPrefab.m_ResourcePurchaseOption[pack].m_HowManyCoins;
	}

	public override string GetChoiceAsString()
	{
		return m_TrainPrefab.GetTypeAsString() + "_" + GetChosenResourcesCount();
	}
}
