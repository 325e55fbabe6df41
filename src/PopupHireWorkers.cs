/// <summary>
/// Chooser of a worker pack paid in coins: one row per entry of m_WorkerPrefab's m_ResourcePurchaseOption.
/// </summary>
public class PopupHireWorkers : PopupBuyResources
{
	public Worker							m_WorkerPrefab;

	protected override int GetPackCount()
	{
		return m_WorkerPrefab.m_ResourcePurchaseOption.Count;
	}

	protected override int GetPackResources(int pack)
	{
		return m_WorkerPrefab.m_ResourcePurchaseOption[pack].m_HowManyResources;
	}

	protected override int GetPackCoins(int pack)
	{
		return m_WorkerPrefab.m_ResourcePurchaseOption[pack].m_HowManyCoins;
	}

	public override string GetChoiceAsString()
	{
		return m_WorkerPrefab.GetTypeAsString() + "_" + GetChosenResourcesCount();
	}
}
