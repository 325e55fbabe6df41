/*
 * Describes a reward by type, with prefab references, a quantity, a message and an icon.
 * GetTrainOrWorkerName reads the title from the train prefab for TRAIN_PACK and from the worker
 * prefab for WORKER_PACK, and returns string.Empty for the other two types.
 */
using UnityEngine;

public class Treasure : MonoBehaviour 
{
	public enum eType { COIN_PACK, WORKER_PACK, TRAIN_PACK, REWIND_PACK };

	public eType m_Type;

	public Worker m_WorkerPrefab;
	public Train m_TrainPrefab;

	public LocalizedString m_CongratulationsMsg;

	public int m_Quantity = 1;

	public Texture2D m_Icon;

	public bool IsCoinOrRewind()
	{
		return m_Type == eType.COIN_PACK || m_Type == eType.REWIND_PACK;
	}

	public string GetTrainOrWorkerName()
	{
		string name = string.Empty;
		if (m_Type == eType.TRAIN_PACK)
			name = m_TrainPrefab.GetTitleAsString ();
		if (m_Type == eType.WORKER_PACK)
			name = m_WorkerPrefab.GetTitleAsString ();

		return name;
	}
}
