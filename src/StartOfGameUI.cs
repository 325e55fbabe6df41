using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The chooser shown before a level starts, and mid-level to hire one more worker. With a valid
/// suggestion list it spawns PopupLevelSuggestion; otherwise, or on "show all options", it shows
/// the carousels (CircleMenu) of every unlocked train and worker, the extra carriages and Play.
/// Starting uses one of the chosen train and worker (unless free) and hands them to GameLogic.
/// Packs are bought with coins (PopupBuyTrains, PopupHireWorkers), coins in the store
/// (PopupPurchaseCoins). Nothing shows until DisplayGUI is set.
/// </summary>
public class StartOfGameUI : MonoBehaviour
{
	public PopupLevelSuggestion	m_PopupLevelSuggestionPrefab;
	public GameObject			m_PopupBuyTrainsPrefab;
	public GameObject			m_PopupHireWorkersPrefab;
	public PopupPurchaseCoins	m_PopupPurchaseCoinsPrefab;

	public CoinCountUI			m_CoinCountUI;
	public GUIDelegate			m_PurchaseCoinsButton;

	// All options
	public CircleMenu			m_TrainCircleMenuPrefab;
	public CircleMenu			m_WorkerCircleMenuPrefab;
	public GUIText				m_TrainText;
	public GUIText				m_WorkerText;
	public GUIDelegate			m_AddTrainsButton;
	public GUIDelegate			m_AddWorkersButton;
	public GUIText				m_CarriageText;
	public GUIDelegate			m_AddCarriageButton;
	public GUIDelegate			m_PlayButton;
	public GUIDelegate			m_BackButton;

	GameLogic					m_GameLogic;
	GameLogicGlobalSettings		m_Settings;
	Camera						m_MasterCam;

	bool						m_DisplayGUI;
	bool						m_WorkerChoiceOnly;
	bool						m_AllOptionsShown;
	int							m_MaxCarriageCount;
	int							m_ExtraCarriageCount;

	GameLogicGlobalSettings.TrainDesc			m_SelectedTrain;
	GameLogicGlobalSettings.WorkerDesc			m_SelectedWorker;
	List<GameLogicGlobalSettings.TrainDesc>		m_TrainChoices = new List<GameLogicGlobalSettings.TrainDesc>();
	List<GameLogicGlobalSettings.WorkerDesc>	m_WorkerChoices = new List<GameLogicGlobalSettings.WorkerDesc>();

	PopupLevelSuggestion		m_PopupLevelSuggestion;
	CircleMenu					m_TrainCircleMenu;
	CircleMenu					m_WorkerCircleMenu;
	GameObject					m_BuyPopupGO;
	PopupPurchaseCoins			m_PopupPurchaseCoins;

	void Awake()
	{
		m_GameLogic = (GameLogic)FindObjectOfType(typeof(GameLogic));
		m_Settings = m_GameLogic.m_GlobalSettingsPrefab;

		m_PurchaseCoinsButton.m_OnTouchedGUIDelegate = PurchaseCoinsTouched;
		m_AddTrainsButton.m_OnTouchedGUIDelegate = AddTrainsTouched;
		m_AddWorkersButton.m_OnTouchedGUIDelegate = AddWorkersTouched;
		m_AddCarriageButton.m_OnTouchedGUIDelegate = AddCarriageTouched;
		m_PlayButton.m_OnTouchedGUIDelegate = PlayTouched;
		m_BackButton.m_OnTouchedGUIDelegate = BackTouched;

		RefreshAllOptions();
		DisablePurchaseCoinsButton();
		m_CoinCountUI.Show(false);
	}

	public void SetMasterCam(Camera cam)
	{
		m_MasterCam = cam;
	}

	/// <summary>
	/// The most carriages the train may pull in this level, its own ones included.
	/// </summary>
	public void SetMaxCarriageCount(int count)
	{
		m_MaxCarriageCount = count;
	}

	/// <summary>
	/// Mid-level: only the workers are offered; Play hires the chosen one, Back goes on without.
	/// </summary>
	public void SpecialIngameCaseShowWorkerChoiceOnly()
	{
		m_WorkerChoiceOnly = true;
	}

	public bool DisplayGUI
	{
		get { return m_DisplayGUI; }
		set
		{
			m_DisplayGUI = value;
			if (value)
				ShowChooser();
			else
				HideChooser();
		}
	}

	void ShowChooser()
	{
		foreach (GameLogicGlobalSettings.TrainDesc td in m_Settings.m_TrainDescList)
			td.Init(GameApplication.StarCount);
		foreach (GameLogicGlobalSettings.WorkerDesc wd in m_Settings.m_WorkerDescList)
			wd.Init(GameApplication.StarCount);

		m_CoinCountUI.Show(true);
		m_CoinCountUI.Reset();
		EnablePurchaseCoinsButton();

		// A restart of a level begun from the carousels shows them again.
		if (!m_WorkerChoiceOnly
			&& !GameApplication.GetLevelStartedFromCarousselScreen()
			&& m_GameLogic.IsSuggestedChoiceListToUseValid())
		{
			m_PopupLevelSuggestion = (PopupLevelSuggestion)Instantiate(m_PopupLevelSuggestionPrefab);
			m_PopupLevelSuggestion.SetStartOfGameUI(this);
			m_PopupLevelSuggestion.SetGameLogic(m_GameLogic);
			m_PopupLevelSuggestion.SetMasterCam(m_MasterCam);
			m_PopupLevelSuggestion.Init(this, m_GameLogic.GetSuggestedChoiceListToUse());
		}
		else
		{
			LegacyStartGameUI_setDisplayGUI(true);
		}
	}

	void HideChooser()
	{
		DestroyPopupLevelSuggestionInstance();
		LegacyStartGameUI_setDisplayGUI(false);
		DisablePurchaseCoinsButton();
		m_CoinCountUI.Show(false);
	}

	public void DestroyPopupLevelSuggestionInstance()
	{
		if (m_PopupLevelSuggestion != null)
		{
			Destroy(m_PopupLevelSuggestion.gameObject);
			m_PopupLevelSuggestion = null;
		}
	}

	public void EnablePurchaseCoinsButton()
	{
		m_PurchaseCoinsButton.Show(true);
	}

	public void DisablePurchaseCoinsButton()
	{
		m_PurchaseCoinsButton.Show(false);
	}

	public void SelectTrain(GameLogicGlobalSettings.TrainDesc td)
	{
		m_SelectedTrain = td;
		// Extra carriages beyond what this train may pull are dropped.
		int room = m_MaxCarriageCount - td.m_TrainPrefab.m_CarriageCount;
		if (m_ExtraCarriageCount > room)
			m_ExtraCarriageCount = Mathf.Max(0, room);
		RefreshAllOptions();
	}

	public void SelectWorker(GameLogicGlobalSettings.WorkerDesc wd)
	{
		m_SelectedWorker = wd;
		RefreshAllOptions();
	}

	//--------------------------------------------------------------------
	/// <summary>
	/// Without a choice the first train and worker of the global settings are taken. The extra
	/// carriages are paid here.
	/// </summary>
	public void StartGame(bool fromSuggestion)
	{
		if (m_WorkerChoiceOnly)
		{
			HireSelectedWorker();
			return;
		}

		GameLogicGlobalSettings.TrainDesc td = (m_SelectedTrain != null) ? m_SelectedTrain : m_Settings.m_TrainDescList[0];
		GameLogicGlobalSettings.WorkerDesc wd = (m_SelectedWorker != null) ? m_SelectedWorker : m_Settings.m_WorkerDescList[0];

		if (fromSuggestion)
		{
			// Removes the suggestion's 3d models from the camera before play.
			m_PopupLevelSuggestion.Show(false);
		}
		else
		{
			// Read back on a restart to show the carousels with the same choices first.
			GameApplication.SetLevelStartedFromSuggestionScreen(false);
			GameApplication.SetLevelStartedFromCarousselScreen(true);
			GameApplication.SetLevelStartedWithCarousselChoiceTrain(td.GetTypeAsString());
			GameApplication.SetLevelStartedWithCarousselChoiceWorker(wd.GetTypeAsString());
		}

		if (m_ExtraCarriageCount > 0)
		{
			m_CoinCountUI.Spend(m_ExtraCarriageCount * m_Settings.m_ExtraCarriageCoinsCost);
		}

		if (!td.FreeResource && td.ResourceCount > 0)
			td.ResourceCount--;
		if (!wd.FreeResource && wd.ResourceCount > 0)
			wd.ResourceCount--;

		m_GameLogic.InitTrain(td.m_TrainPrefab, m_ExtraCarriageCount);
		m_GameLogic.InitWorkerTeam(wd.m_WorkerPrefab);
		// Destroys this chooser.
		m_GameLogic.StartGame();
	}

	void HireSelectedWorker()
	{
		GameLogicGlobalSettings.WorkerDesc wd = m_SelectedWorker;
		if (!wd.FreeResource && wd.ResourceCount > 0)
			wd.ResourceCount--;

		Worker w = (Worker)Instantiate(wd.m_WorkerPrefab);
		m_GameLogic.AddExtraWorker(w, true);
		m_GameLogic.DecrAddExtraWorkerIconCount();
		CloseWorkerChoice();
	}

	void CloseWorkerChoice()
	{
		m_GameLogic.CancelAddWorker(true);
		Destroy(gameObject);
	}

	//--------------------------------------------------------------------
	/// <summary>
	/// Shows or hides the carousels and their buttons. A previous carousel choice comes first, so it
	/// is the one selected.
	/// </summary>
	public void LegacyStartGameUI_setDisplayGUI(bool b)
	{
		DestroyCircleMenus();
		m_AllOptionsShown = b;

		if (b)
		{
			string lastTrain = GameApplication.GetLevelStartedWithCarousselChoiceTrain();
			string lastWorker = GameApplication.GetLevelStartedWithCarousselChoiceWorker();
			List<GameObject> trainPrefabs = new List<GameObject>();
			List<GameObject> workerPrefabs = new List<GameObject>();
			m_TrainChoices.Clear();
			m_WorkerChoices.Clear();

			foreach (GameLogicGlobalSettings.TrainDesc td in m_Settings.m_TrainDescList)
			{
				if (td.Locked)
					continue;
				int at = (td.GetTypeAsString() == lastTrain) ? 0 : m_TrainChoices.Count;
				m_TrainChoices.Insert(at, td);
				trainPrefabs.Insert(at, td.m_TrainPrefab.gameObject);
			}
			foreach (GameLogicGlobalSettings.WorkerDesc wd in m_Settings.m_WorkerDescList)
			{
				if (wd.Locked)
					continue;
				int at = (wd.GetTypeAsString() == lastWorker) ? 0 : m_WorkerChoices.Count;
				m_WorkerChoices.Insert(at, wd);
				workerPrefabs.Insert(at, wd.m_WorkerPrefab.gameObject);
			}

			if (m_WorkerChoiceOnly)
			{
				if (m_WorkerChoices.Count == 0)
				{
					// No worker can ever be hired here: the icon goes for the rest of the level.
					m_GameLogic.DisableAddExtraWorkerIcon();
					CloseWorkerChoice();
					return;
				}
			}
			else
			{
				GameApplication.UnSetAllSmartRestartStuff();
				if (m_TrainChoices.Count > 0)
				{
					SelectTrain(m_TrainChoices[0]);
					m_TrainCircleMenu = SpawnCircleMenu(m_TrainCircleMenuPrefab, CircleMenu.MenuType.Trains, trainPrefabs, TrainSelected);
				}
			}

			if (m_WorkerChoices.Count > 0)
			{
				SelectWorker(m_WorkerChoices[0]);
				m_WorkerCircleMenu = SpawnCircleMenu(m_WorkerCircleMenuPrefab, CircleMenu.MenuType.Workers, workerPrefabs, WorkerSelected);
			}
		}

		RefreshAllOptions();
	}

	CircleMenu SpawnCircleMenu(CircleMenu prefab, CircleMenu.MenuType type, List<GameObject> prefabs, CircleMenu.OnSelectedPrefabDelegate dlg)
	{
		CircleMenu cm = (CircleMenu)Instantiate(prefab);
		cm.m_MenuType = type;
		cm.m_Prefabs = prefabs;
		// Without a master camera the carousel goes on the main camera.
		cm.m_CustomCamera = m_MasterCam;
		cm.m_OnSelectedPrefabDelegate = dlg;
		return cm;
	}

	void TrainSelected(int idx, GameObject go)
	{
		SelectTrain(m_TrainChoices[idx]);
	}

	void WorkerSelected(int idx, GameObject go)
	{
		SelectWorker(m_WorkerChoices[idx]);
	}

	void DestroyCircleMenus()
	{
		DestroyCircleMenu(m_TrainCircleMenu);
		DestroyCircleMenu(m_WorkerCircleMenu);
		m_TrainCircleMenu = null;
		m_WorkerCircleMenu = null;
	}

	void DestroyCircleMenu(CircleMenu cm)
	{
		if (cm == null)
			return;

		// Once started, a carousel hangs from its own pivot on the camera, with its instances.
		Transform pivot = cm.transform.parent;
		Destroy(pivot != null ? pivot.gameObject : cm.gameObject);
	}

	/// <summary>
	/// Shows the all-options texts and buttons that apply, and lets them answer touches again.
	/// </summary>
	void RefreshAllOptions()
	{
		bool trains = m_AllOptionsShown && !m_WorkerChoiceOnly && m_SelectedTrain != null;
		bool workers = m_AllOptionsShown && m_SelectedWorker != null;

		m_PlayButton.Show(m_AllOptionsShown);
		m_BackButton.Show(m_AllOptionsShown && m_WorkerChoiceOnly);
		m_TrainText.enabled = trains;
		m_WorkerText.enabled = workers;
		m_CarriageText.enabled = trains;
		m_AddCarriageButton.Show(trains);
		m_AddTrainsButton.Show(trains && !m_SelectedTrain.FreeResource);
		m_AddWorkersButton.Show(workers && !m_SelectedWorker.FreeResource);

		if (trains)
		{
			m_TrainText.text = Describe(m_SelectedTrain.GetTitle(), m_SelectedTrain.FreeResource, m_SelectedTrain.ResourceCount);
			m_CarriageText.text = (m_SelectedTrain.m_TrainPrefab.m_CarriageCount + m_ExtraCarriageCount).ToString();
		}
		if (workers)
		{
			m_WorkerText.text = Describe(m_SelectedWorker.GetTitle(), m_SelectedWorker.FreeResource, m_SelectedWorker.ResourceCount);
		}

		SetCarouselsSkipUpdate(false);
	}

	static string Describe(string title, bool free, int count)
	{
		return free ? title : (title + " x" + count);
	}

	void SetCarouselsSkipUpdate(bool b)
	{
		if (m_TrainCircleMenu != null)
			m_TrainCircleMenu.SetSkipUpdate(b);
		if (m_WorkerCircleMenu != null)
			m_WorkerCircleMenu.SetSkipUpdate(b);
	}

	/// <summary>
	/// While a purchase popup is up, nothing under it answers touches.
	/// </summary>
	void BlockTouches(bool b)
	{
		if (m_PopupLevelSuggestion != null)
			m_PopupLevelSuggestion.IgnoreAllTouches(b);

		m_PurchaseCoinsButton.SetCanUpdate(!b && m_PurchaseCoinsButton.guiTexture.enabled);

		if (b)
		{
			m_PlayButton.SetCanUpdate(false);
			m_BackButton.SetCanUpdate(false);
			m_AddTrainsButton.SetCanUpdate(false);
			m_AddWorkersButton.SetCanUpdate(false);
			m_AddCarriageButton.SetCanUpdate(false);
			SetCarouselsSkipUpdate(true);
		}
		else
		{
			RefreshAllOptions();
		}
	}

	static bool CanUse(bool free, int count)
	{
		return free || count > 0;
	}

	/// <summary>
	/// A choice with none left opens its pack popup instead of starting.
	/// </summary>
	void PlayTouched(int idx, GameObject go)
	{
		if (!m_WorkerChoiceOnly && m_SelectedTrain != null && !CanUse(m_SelectedTrain.FreeResource, m_SelectedTrain.ResourceCount))
		{
			AddTrainsTouched(idx, go);
		}
		else if (m_SelectedWorker != null && !CanUse(m_SelectedWorker.FreeResource, m_SelectedWorker.ResourceCount))
		{
			AddWorkersTouched(idx, go);
		}
		else
		{
			StartGame(false);
		}
	}

	void BackTouched(int idx, GameObject go)
	{
		CloseWorkerChoice();
	}

	/// <summary>
	/// Each touch adds a carriage while the train may pull one more and the coins cover them all;
	/// past that it goes back to none.
	/// </summary>
	void AddCarriageTouched(int idx, GameObject go)
	{
		int next = m_ExtraCarriageCount + 1;
		if (m_SelectedTrain.m_TrainPrefab.m_CarriageCount + next <= m_MaxCarriageCount
			&& m_CoinCountUI.CanSpend(next * m_Settings.m_ExtraCarriageCoinsCost))
			m_ExtraCarriageCount = next;
		else
			m_ExtraCarriageCount = 0;

		RefreshAllOptions();
	}

	//--------------------------------------------------------------------
	void AddTrainsTouched(int idx, GameObject go)
	{
		((PopupBuyTrains)OpenBuyPopup(m_PopupBuyTrainsPrefab, BuyTrainsYesTouched)).m_TrainPrefab = m_SelectedTrain.m_TrainPrefab;
	}

	void BuyTrainsYesTouched(int idx, GameObject go)
	{
		PopupBuyTrains popup = m_BuyPopupGO.GetComponent<PopupBuyTrains>();
		m_SelectedTrain.ResourceCount += popup.GetChosenResourcesCount();
		m_CoinCountUI.Spend(popup.GetChosenCoinsCount());
		GameApplication.AddPurchasedTrainPack(popup.GetChoiceAsString(), popup.GetChosenCoinsCount(), "CarousselScreen");
		CloseBuyPopup(idx, go);
	}

	void AddWorkersTouched(int idx, GameObject go)
	{
		((PopupHireWorkers)OpenBuyPopup(m_PopupHireWorkersPrefab, HireWorkersYesTouched)).m_WorkerPrefab = m_SelectedWorker.m_WorkerPrefab;
	}

	void HireWorkersYesTouched(int idx, GameObject go)
	{
		PopupHireWorkers popup = m_BuyPopupGO.GetComponent<PopupHireWorkers>();
		m_SelectedWorker.ResourceCount += popup.GetChosenResourcesCount();
		m_CoinCountUI.Spend(popup.GetChosenCoinsCount());
		GameApplication.AddPurchasedWorkerPack(popup.GetChoiceAsString(), popup.GetChosenCoinsCount(), "CarousselScreen");
		CloseBuyPopup(idx, go);
	}

	// The pack popup over the chooser; its owner sets the prefab right after, before the popup's Start.
	PopupBuyResources OpenBuyPopup(GameObject prefab, GUIDelegate.OnTouchedGUIDelegate yesTouched)
	{
		m_BuyPopupGO = (GameObject)Instantiate(prefab);
		PopupBuyResources popup = m_BuyPopupGO.GetComponent<PopupBuyResources>();
		popup.m_YesDelegate.m_OnTouchedGUIDelegate = yesTouched;
		popup.m_NoDelegate.m_OnTouchedGUIDelegate = CloseBuyPopup;
		BlockTouches(true);
		return popup;
	}

	void CloseBuyPopup(int idx, GameObject go)
	{
		Destroy(m_BuyPopupGO);
		m_BuyPopupGO = null;
		BlockTouches(false);
	}

	//--------------------------------------------------------------------
	void PurchaseCoinsTouched(int idx, GameObject go)
	{
		m_PopupPurchaseCoins = (PopupPurchaseCoins)Instantiate(m_PopupPurchaseCoinsPrefab);
		m_PopupPurchaseCoins.m_GameLogicGlobalSettings = m_Settings;
		m_PopupPurchaseCoins.m_YesDelegate.m_OnTouchedGUIDelegate = PurchaseCoinsYesTouched;
		m_PopupPurchaseCoins.m_NoDelegate.m_OnTouchedGUIDelegate = PurchaseCoinsNoTouched;
		BlockTouches(true);
	}

	/// <summary>
	/// The popup closes whatever the store answers; coins come only with a paid purchase.
	/// </summary>
	void PurchaseCoinsYesTouched(int idx, GameObject go)
	{
		PopupPurchaseCoins popup = m_PopupPurchaseCoins;
		string iapKey = popup.GetIapKey();

		Prime31.IAP.purchaseConsumableProduct(iapKey, (didSucceed, error) =>
		{
			Debug.Log("purchasing product " + iapKey + " result: " + didSucceed);

			if (!didSucceed)
			{
				Debug.Log("purchase error: " + error);
			}
			else
			{
				GameApplication.CoinScore += popup.GetCoinContentChosen();
				GameApplication.AddPurchasedCoinsPack(popup.GetChoice(), popup.GetRealCost(), popup.GetCoinContentChosen(), "StartOfGameUI");
				m_CoinCountUI.Reset();
			}

			PurchaseCoinsNoTouched(idx, go);
		});
	}

	void PurchaseCoinsNoTouched(int idx, GameObject go)
	{
		if (m_PopupPurchaseCoins != null)
		{
			Destroy(m_PopupPurchaseCoins.gameObject);
			m_PopupPurchaseCoins = null;
		}
		BlockTouches(false);
	}

	//--------------------------------------------------------------------
	void OnDestroy()
	{
		DestroyPopupLevelSuggestionInstance();
		DestroyCircleMenus();
		if (m_BuyPopupGO != null)
			Destroy(m_BuyPopupGO);
		if (m_PopupPurchaseCoins != null)
			Destroy(m_PopupPurchaseCoins.gameObject);
	}
}
