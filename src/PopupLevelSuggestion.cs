/*
 * Drives a pre-level screen that offers two suggested items, each a train or a worker, which the
 * player can toggle on before pressing Play. Init fills both slots from the suggestion list and
 * decides for each slot whether it is locked, free or must be bought first. It then may open
 * tutorial pages, restores a previous selection and spawns 3D previews under the master camera.
 * The touch handlers share the selection flags, the purchase-popup flags and m_IgnoreAllTouches,
 * which blocks them while a tutorial or purchase popup is open. SetStartOfGameUI, SetGameLogic and
 * SetMasterCam must be called before Init, because Init and the preview code use those references.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//--------------------------------------------------------------------
//--------------------------------------------------------------------
public class PopupLevelSuggestion : MonoBehaviour 
{
//--------------------------------------------------------------------
	public Texture2D    	m_OKSuggestionBGTexture;
	public Texture2D    	m_GreyedOutSuggestionBGTexture;

	public GUIDelegate		m_FirstSuggestion;
	public GUIDelegate		m_FirstSuggestionAddButton;

	public GUIText			m_FirstSuggestionItemCount;
	public GameObject		m_FirstSuggestionCountUI;

	public GUITexture		m_FirstSuggestionBG;
	/// <summary>
	/// True when the first slot's item count is zero or less; its touch handler ignores taps until
	/// a purchase clears this.
	/// </summary>
	bool					m_FirstSuggestionOfferPurchasePopup;

	public GUIDelegate		m_SecondSuggestion;
	public GUIDelegate		m_SecondSuggestionAddButton;

	public GUIText			m_SecondSuggestionItemCount;
	public GameObject		m_SecondSuggestionCountUI;

	public GUITexture		m_SecondSuggestionBG;
	bool					m_SecondSuggestionOfferPurchasePopup;

	public GUIDelegate		m_ShowAllOptions;
	public GUITexture		m_ShowAllOptionsTex;

	public GUIDelegate		m_PlayButton;

	SuggestedChoice			m_FirstSuggestedChoice;
	public GUITexture		m_FirstSuggestionItemTex;

	SuggestedChoice			m_SecondSuggestedChoice;
	public GUITexture		m_SecondSuggestionItemTex;

	public TutorialPages	m_TutorialPages;

	StartOfGameUI			m_StartOfGameUI;
	GameLogic				m_GameLogic;

	GameObject				m_InstancedTutoPagesGO;
	/// <summary>
	/// Set while tutorial pages or a purchase popup are open; the suggestion, Show All Options and
	/// Play handlers return early while it is true, the add buttons do not check it.
	/// </summary>
	bool					m_IgnoreAllTouches = false;

	bool					m_FirstSuggestionSelected;
	bool					m_SecondSuggestionSelected;

	bool					m_ShowingSuggestionUITutorials;

	/// <summary>
	/// True when both suggestions have the same type, two workers or two trains; then selecting one
	/// deselects the other, so at most one can be chosen.
	/// </summary>
	bool					m_SameTypeSuggestion;

	GameObject				m_PopupBuyTrainsGO;
	PopupBuyTrains			m_PopupBuyTrainsComponent;

	GameObject				m_PopupBuyWorkersGO;
	PopupHireWorkers		m_PopupBuyWorkersComponent;

	/// <summary>
	/// Y coordinate given to the buy-trains or hire-workers popup when an add button opens it.
	/// </summary>
	public float			m_WorkerPurchaseUIYPosition = -0.08f;

	/// <summary>
	/// Local offsets under the master camera; Instantiate3dWorkersAndTrains divides x by the screen
	/// scale ratio and uses y and z as given.
	/// </summary>
	public Vector3			m_FirstSuggestedChoice3dGameObjectPos = new Vector3(-1.99f, 3.2f, 4.0f);
	public Vector3			m_SecondSuggestedChoice3dGameObjectPos = new Vector3(0.0f, 3.2f, 4.0f);
	public Vector3			m_SuggestedChoice3dGameObjectScale = new Vector3(0.4f, 0.4f, 0.4f);
	public float			m_SuggestedChoice3dGameObjectRotateYTrain = 135f;
	public float			m_SuggestedChoice3dGameObjectRotateYSpecialist = 180f;

	Camera					m_MasterCam;
	GameObject				m_FirstInstantiatedPrefab;
	GameObject				m_SecondInstantiatedPrefab;

	public void SetStartOfGameUI(StartOfGameUI sog) { m_StartOfGameUI = sog; }
	public void SetGameLogic(GameLogic gl)          { m_GameLogic = gl; }

	//------------------------------------------------

	void Awake()
	{
		// Both suggestion buttons toggle selection, the add buttons open a purchase popup, Show
		// All Options switches to the full selection UI and Play starts the level.
		m_FirstSuggestion.m_OnTouchedGUIDelegate        = TouchedFirstSuggestion;
		m_SecondSuggestion.m_OnTouchedGUIDelegate       = TouchedSecondSuggestion;
		m_ShowAllOptions.m_OnTouchedGUIDelegate         = TouchedShowAllOptions;
		m_PlayButton.m_OnTouchedGUIDelegate             = TouchedPlayButton;

		m_FirstSuggestionAddButton.m_OnTouchedGUIDelegate = TouchedFirstSuggestionAddButton;
		m_SecondSuggestionAddButton.m_OnTouchedGUIDelegate= TouchedSecondSuggestionAddButton;
	}

	//------------------------------------------------
	void OnTutorialPagesDone()
	{
		// Runs as the TutorialPages last-page delegate that Init sets.
		GameObject.Destroy(m_InstancedTutoPagesGO);
		m_InstancedTutoPagesGO = null;

		// Touches stay ignored for another half second through ReenableTouchesCo instead of coming
		// back at once.
		StartCoroutine(ReenableTouchesCo());

		m_GameLogic.ResetGameUITuto();

		// Undoes the hidden Play button and disabled coin purchase button set when Init opened the
		// tutorial.
		m_PlayButton.Show(true);
		m_StartOfGameUI.EnablePurchaseCoinsButton();
	}

	//------------------------------------------------
	public IEnumerator ReenableTouchesCo()
	{
		yield return new WaitForSeconds(0.5f);
		IgnoreAllTouches(false);
	}

	//------------------------------------------------
	public void Show(bool b)
	{
		m_FirstSuggestion.Show(b);
		m_SecondSuggestion.Show(b);
		m_ShowAllOptions.Show(b);
		m_PlayButton.Show(b);

		// Toggles every child GUITexture and GUIText, which also covers backgrounds, counts and
		// item images that the GUIDelegate Show calls above do not reach.
		GUITexture[] guis = (GUITexture[])this.transform.GetComponentsInChildren<GUITexture>();
		foreach(GUITexture gui in guis)
		{
			gui.enabled = b;
		}

		GUIText[] texts = (GUIText[])this.transform.GetComponentsInChildren<GUIText>();
		foreach(GUIText t in texts)
		{
			t.enabled = b;
		}

		if(b == false)
		{
			// The 3D previews are parented to the master camera, not to this object, so they are
			// destroyed here when the screen is hidden.
			Deinstantiate3dWorkersAndTrains();
		}
	}

	public void IgnoreAllTouches(bool b)
	{
		bool canUpdate = !b;

		m_IgnoreAllTouches = b;

		// All four buttons are set together first, then the checks below switch off again any slot
		// that is locked or still needs a purchase, so lifting the block never makes those slots
		// tappable.
		m_FirstSuggestion.SetCanUpdate(canUpdate);
		m_SecondSuggestion.SetCanUpdate(canUpdate);
		m_ShowAllOptions.SetCanUpdate(canUpdate);
		m_PlayButton.SetCanUpdate(canUpdate);

		// Special local settings

		if(m_FirstSuggestionOfferPurchasePopup == true)
		{
			m_FirstSuggestion.SetCanUpdate(false);
		}
		// Special local settings
		if(m_FirstSuggestedChoice && m_FirstSuggestedChoice.GetIsLocked() == true)
		{
			m_FirstSuggestion.SetCanUpdate(false);
		}

		// Special local settings

		if(m_SecondSuggestionOfferPurchasePopup == true)
		{
			m_SecondSuggestion.SetCanUpdate(false);
		}
		// Special local settings
		if(m_SecondSuggestedChoice && m_SecondSuggestedChoice.GetIsLocked() == true)
		{
			m_SecondSuggestion.SetCanUpdate(false);
		}
	}

	//------------------------------------------------
	private void TouchedFirstSuggestion(int idx, GameObject go)
	{
		if(m_IgnoreAllTouches == true)
		{
			return;
		}
		if(m_FirstSuggestionOfferPurchasePopup == true)
		{
			return;
		}

		// Flips the button between its normal and selected textures and toggles the flag, so a
		// second tap deselects.
		m_FirstSuggestion.InverseValidAndSavedTextures(true);
		m_FirstSuggestionSelected = !m_FirstSuggestionSelected;

		// Example: two trains suggested with the second selected; tapping the first selects it,
		// flips the second's texture back and clears its flag. With one train and one worker both
		// may stay selected.
		if(m_SameTypeSuggestion == true)
		{
			if(m_SecondSuggestionSelected == true)
			{
				m_SecondSuggestion.InverseValidAndSavedTextures(true);
			}
			m_SecondSuggestionSelected = false;
		}
	}

	private void TouchedSecondSuggestion(int idx, GameObject go)
	{
		if(m_IgnoreAllTouches == true)
		{
			return;
		}
		if(m_SecondSuggestionOfferPurchasePopup == true)
		{
			return;
		}

		// Same toggle and same-type exclusion as TouchedFirstSuggestion, with the two slots
		// swapped.
		m_SecondSuggestion.InverseValidAndSavedTextures(true);
		m_SecondSuggestionSelected = !m_SecondSuggestionSelected;

		if(m_SameTypeSuggestion == true)
		{
			if(m_FirstSuggestionSelected == true)
			{
				m_FirstSuggestion.InverseValidAndSavedTextures(true);
			}
			m_FirstSuggestionSelected = false;
		}
	}

	private void TouchedShowAllOptions(int idx, GameObject go)
	{
		if(m_IgnoreAllTouches == true)
		{
			return;
		}

		// Switches to the legacy full selection UI, hides this screen together with its 3D
		// previews, then has StartOfGameUI destroy this popup.
		m_StartOfGameUI.LegacyStartGameUI_setDisplayGUI(true);
		Show(false);

		m_StartOfGameUI.DestroyPopupLevelSuggestionInstance();
	}


	private void SelectSuggestedChoice(SuggestedChoice suggChoice)
	{
		// Finds the global description for the prefab's Worker or Train component and passes it to
		// StartOfGameUI as the chosen item; any type other than Worker is handled as a train.
		if(suggChoice.m_Type == SuggestedChoice.eType.Worker)
		{
			Worker w = suggChoice.m_Prefab.GetComponent<Worker>();
			GameLogicGlobalSettings.WorkerDesc wd = m_GameLogic.m_GlobalSettingsPrefab.FindWorkerDesc(w);
			m_StartOfGameUI.SelectWorker(wd);
		}
		else
		{
			Train t = suggChoice.m_Prefab.GetComponent<Train>();
			GameLogicGlobalSettings.TrainDesc td = m_GameLogic.m_GlobalSettingsPrefab.FindTrainDesc(t);
			m_StartOfGameUI.SelectTrain(td);
		}
	}

	private void TouchedPlayButton(int idx, GameObject go)
	{
		if(m_IgnoreAllTouches == true)
		{
			return;
		}

		// These GameApplication flags record that the level came from this screen and which slots
		// were chosen; Init reads them back on a later visit to restore the selection.
		GameApplication.SetLevelStartedFromSuggestionScreen(true);
		GameApplication.SetLevelStartedFromCarousselScreen(false);

		// Selections go to StartOfGameUI here, before StartGame is called below.
		if(m_FirstSuggestionSelected == true)
		{
			SelectSuggestedChoice(m_FirstSuggestedChoice);
			GameApplication.SetLevelStartedWithSuggestedChoice1(true);
		}
		else
		{
			GameApplication.SetLevelStartedWithSuggestedChoice1(false);
		}

		if(m_SecondSuggestionSelected == true)
		{
			SelectSuggestedChoice(m_SecondSuggestedChoice);
			GameApplication.SetLevelStartedWithSuggestedChoice2(true);
		}
		else
		{
			GameApplication.SetLevelStartedWithSuggestedChoice2(false);
		}

		m_StartOfGameUI.StartGame(true);

		m_StartOfGameUI.DestroyPopupLevelSuggestionInstance();
	}

	//------------------------------------------------
	public bool IsShowingSuggestionUITutorials()
	{
		return m_ShowingSuggestionUITutorials;
	}

	//------------------------------------------------
	public void Init(StartOfGameUI sog, List<SuggestedChoice> a_SuggestedChoiceList)
	{
		// Expects at least two entries; only indexes 0 and 1 are read.
		m_FirstSuggestedChoice 		= a_SuggestedChoiceList[0];
		m_FirstSuggestionItemTex.guiTexture.texture = m_FirstSuggestedChoice.GetTexture();

		m_SecondSuggestedChoice		= a_SuggestedChoiceList[1];
		m_SecondSuggestionItemTex.guiTexture.texture = m_SecondSuggestedChoice.GetTexture();

		m_SameTypeSuggestion 		= m_FirstSuggestedChoice.m_Type == m_SecondSuggestedChoice.m_Type;

		// Each call sets one slot's background, add button and count display, and returns true
		// when the slot must be bought before it can be selected.
		m_FirstSuggestionOfferPurchasePopup 	= InitTrainOrWorker(	sog,
														m_FirstSuggestedChoice,
												 		m_FirstSuggestionAddButton,
												 		m_FirstSuggestionCountUI,
												 		m_FirstSuggestionItemCount,
												 		m_FirstSuggestionBG);
	
		m_SecondSuggestionOfferPurchasePopup 	=  InitTrainOrWorker(	sog,
														m_SecondSuggestedChoice,
							 		 					m_SecondSuggestionAddButton,
														m_SecondSuggestionCountUI,
														m_SecondSuggestionItemCount,
														m_SecondSuggestionBG);

		// Blocks tapping a slot that needs a purchase or is locked, the same rule IgnoreAllTouches
		// reapplies later.
		if(m_FirstSuggestionOfferPurchasePopup == true)
		{
			m_FirstSuggestion.SetCanUpdate(false);
		}
		// Special local settings
		if(m_FirstSuggestedChoice.GetIsLocked() == true)
		{
			m_FirstSuggestion.SetCanUpdate(false);
		}

		if(m_SecondSuggestionOfferPurchasePopup == true)
		{
			m_SecondSuggestion.SetCanUpdate(false);
		}
		// Special local settings
		if(m_SecondSuggestedChoice.GetIsLocked() == true)
		{
			m_SecondSuggestion.SetCanUpdate(false);
		}

		// The key defaults to 1, so the tutorial appears on the first visit only; it is set to 0
		// below as soon as the pages open.
		m_ShowingSuggestionUITutorials = (PlayerPrefs.GetInt("ShowSuggestionUITutorials", 1) == 1);
		if(m_ShowingSuggestionUITutorials == true)
		{
			TutorialPages t = (TutorialPages)GameObject.Instantiate(m_TutorialPages);

			t.m_OnLastPageDelegate = OnTutorialPagesDone;

			m_InstancedTutoPagesGO = t.gameObject;

			// Buttons stay blocked until the last tutorial page calls OnTutorialPagesDone.
			IgnoreAllTouches(true);

			m_PlayButton.Show(false);
			m_PlayButton.SetCanUpdate(false);

			m_StartOfGameUI.DisablePurchaseCoinsButton();

			PlayerPrefs.SetInt("ShowSuggestionUITutorials", 0);
		}

		// The restore goes through the normal touch handlers, so a slot is not reselected while
		// touches are ignored, as right after the tutorial opens, or while its purchase flag is
		// set.
		if(GameApplication.GetLevelStartedFromSuggestionScreen() == true)
		{
			// Restore state of silly suggestion ui
			if(GameApplication.GetLevelStartedWithSuggestedChoice1() == true)
			{
				TouchedFirstSuggestion(0, null);
			}
			if(GameApplication.GetLevelStartedWithSuggestedChoice2() == true)
			{
				TouchedSecondSuggestion(0, null);
			}

			GameApplication.UnSetAllSmartRestartStuff();
		}

		// Uses m_MasterCam, which SetMasterCam must have set.
		Instantiate3dWorkersAndTrains();
	}

	//----------------------------------------------------------------------------
	private bool InitFromXXXDesc(bool FreeResource, 
								 int ResourceCount, 
								 GUIDelegate a_AddButton, 
								 GameObject countUI, 
								 GUIText itemCount, 
								 GUITexture bg,
								 bool locked)
	{
		// Locked slots get the greyed-out background whether or not the item is free.
		bg.texture = locked ? m_GreyedOutSuggestionBGTexture : m_OKSuggestionBGTexture; 

		bool offerPurchasePopup = false;
		// Free or locked items hide the add button and count and never need a purchase. Otherwise
		// the count is shown and the add button stays visible; a count of 0 shows "0" and returns
		// true, a count of 3 returns false.
		if(FreeResource == true)
		{
			a_AddButton.Show(false);
			countUI.gameObject.SetActiveRecursivelyOK(false);
		}
		else if(locked == true)
		{
			a_AddButton.Show(false);
			countUI.gameObject.SetActiveRecursivelyOK(false);
		}
		else
		{
			itemCount.text = ResourceCount.ToString();
			offerPurchasePopup = (ResourceCount <= 0);
		}

		return offerPurchasePopup;
	}

	//----------------------------------------------------------------------------
	private bool InitTrainOrWorker(StartOfGameUI sog, 
									SuggestedChoice a_SuggestedChoice, 
									GUIDelegate	a_AddButton, 
									GameObject countUI, 
									GUIText itemCount, 
									GUITexture bg)
	{
		bool offerPurchasePopup = false;
		// Reads FreeResource and ResourceCount from the global description for the prefab's Worker
		// or Train component.
		if(a_SuggestedChoice.m_Type == SuggestedChoice.eType.Worker)
		{
			Worker w = a_SuggestedChoice.m_Prefab.GetComponent<Worker>();
			GameLogicGlobalSettings.WorkerDesc wd = m_GameLogic.m_GlobalSettingsPrefab.FindWorkerDesc(w);
			offerPurchasePopup = InitFromXXXDesc(	wd.FreeResource, 
											wd.ResourceCount,
											a_AddButton,
											countUI,
											itemCount,
											bg,
											a_SuggestedChoice.GetIsLocked());
		}
		else
		{
			Train t = a_SuggestedChoice.m_Prefab.GetComponent<Train>();
			GameLogicGlobalSettings.TrainDesc td = m_GameLogic.m_GlobalSettingsPrefab.FindTrainDesc(t);
			offerPurchasePopup = InitFromXXXDesc(	td.FreeResource, 
											td.ResourceCount,
											a_AddButton,
											countUI,
											itemCount,
											bg,
											a_SuggestedChoice.GetIsLocked());
		}

		return offerPurchasePopup;
	}

	//----------------------------------------------------------------------------
	private void InitXXXSuggestionOfferPurchasePopup(	SuggestedChoice suggChoice,
														GUIDelegate.OnTouchedGUIDelegate 	buyResourcesYesIconTouched )
	{
		// Builds the buy-trains popup for trains and the hire-workers popup for any other type,
		// from prefabs held by StartOfGameUI. Yes is bound to the slot's own handler, No to
		// BuyResourcesNoIconTouched, and the popup is given the prefab being bought.
		if(suggChoice.m_Type == SuggestedChoice.eType.Train)
		{
			m_PopupBuyTrainsGO = (GameObject)GameObject.Instantiate(m_StartOfGameUI.m_PopupBuyTrainsPrefab);
			m_PopupBuyTrainsComponent = m_PopupBuyTrainsGO.GetComponent<PopupBuyTrains>();

			Vector3 cur = m_PopupBuyTrainsGO.transform.localPosition;
			m_PopupBuyTrainsGO.transform.localPosition = new Vector3(cur.x, 0.21f, cur.z);

			Train 	train 	= suggChoice.m_Prefab.GetComponent<Train>();

			// Setup local buttons
			m_PopupBuyTrainsComponent.m_YesDelegate.m_OnTouchedGUIDelegate 	= buyResourcesYesIconTouched; 
			m_PopupBuyTrainsComponent.m_NoDelegate.m_OnTouchedGUIDelegate  	= BuyResourcesNoIconTouched; 
	
			m_PopupBuyTrainsComponent.m_TrainPrefab = train;

			m_PopupBuyTrainsComponent.transform.position = new Vector3(0, m_WorkerPurchaseUIYPosition, 0);
		}
		else
		{
			m_PopupBuyWorkersGO = (GameObject)GameObject.Instantiate(m_StartOfGameUI.m_PopupHireWorkersPrefab);
			m_PopupBuyWorkersComponent = m_PopupBuyWorkersGO.GetComponent<PopupHireWorkers>();

			Vector3 cur = m_PopupBuyWorkersGO.transform.localPosition;
			m_PopupBuyWorkersGO.transform.localPosition = new Vector3(cur.x, 0.21f, cur.z);

			Worker 	wk		= suggChoice.m_Prefab.GetComponent<Worker>();

			// Setup local buttons
			m_PopupBuyWorkersComponent.m_YesDelegate.m_OnTouchedGUIDelegate 	= buyResourcesYesIconTouched; 
			m_PopupBuyWorkersComponent.m_NoDelegate.m_OnTouchedGUIDelegate  	= BuyResourcesNoIconTouched;

			m_PopupBuyWorkersComponent.m_WorkerPrefab = wk;

			m_PopupBuyWorkersComponent.transform.position = new Vector3(0, m_WorkerPurchaseUIYPosition, 0);
		}
	}

	//----------------------------------------------------------------------------
	private void BuyResourcesNoIconTouched(int idx, GameObject go)
	{
		// Destroys whichever purchase popup exists and lifts the touch block, which also reapplies
		// the per-slot locks; each Yes handler ends by calling this too.
		if(m_PopupBuyTrainsGO != null)
		{
			GameObject.Destroy(m_PopupBuyTrainsGO);
		}
		if(m_PopupBuyWorkersGO != null)
		{
			GameObject.Destroy(m_PopupBuyWorkersGO);
		}

		m_PopupBuyTrainsComponent = null;

		IgnoreAllTouches(false);
	}

	//----------------------------------------------------------------------------
	private void XXXBuyTrainResourcesYesIconTouched(	SuggestedChoice suggestedChoice, 
														GUIText 		itemCount,
														GUIDelegate 	suggestionDlg,
														GUIDelegate 	addButtonDlg)
	{
		Train t = suggestedChoice.m_Prefab.GetComponent<Train>();
		GameLogicGlobalSettings.TrainDesc td = m_GameLogic.m_GlobalSettingsPrefab.FindTrainDesc(t);

		// apply purchase
		td.ResourceCount += m_PopupBuyTrainsComponent.GetChosenResourcesCount();
		// The added count and the spent coins both come from the popup component, so this must run
		// before BuyResourcesNoIconTouched destroys the popup.
		m_StartOfGameUI.m_CoinCountUI.Spend(m_PopupBuyTrainsComponent.GetChosenCoinsCount());

		GameApplication.AddPurchasedTrainPack(	m_PopupBuyTrainsComponent.GetChoiceAsString(), 
												m_PopupBuyTrainsComponent.GetChosenCoinsCount(),
												"SuggestionScreen");

		// Update UI
		itemCount.text = td.ResourceCount.ToString();
		// Re-enables the slot's button, which Init disabled while the count was zero.
		suggestionDlg.SetCanUpdate(true);
	}

	//----------------------------------------------------------------------------
	private void XXXBuyWorkerResourcesYesIconTouched(SuggestedChoice suggestedChoice, 
													 GUIText 		itemCount,
													 GUIDelegate 	suggestionDlg,
													 GUIDelegate 	addButtonDlg)
	{
		Worker w = suggestedChoice.m_Prefab.GetComponent<Worker>();
		GameLogicGlobalSettings.WorkerDesc wd = m_GameLogic.m_GlobalSettingsPrefab.FindWorkerDesc(w);

		// apply purchase
		wd.ResourceCount += m_PopupBuyWorkersComponent.GetChosenResourcesCount();
		m_StartOfGameUI.m_CoinCountUI.Spend(m_PopupBuyWorkersComponent.GetChosenCoinsCount());

		GameApplication.AddPurchasedWorkerPack(	m_PopupBuyWorkersComponent.GetChoiceAsString(), 
												m_PopupBuyWorkersComponent.GetChosenCoinsCount(),
												"SuggestionScreen");

		// Update UI
		itemCount.text = wd.ResourceCount.ToString();
		suggestionDlg.SetCanUpdate(true);		
	}

	//--------------------------------------------------------------
	private void FirstSuggestionBuyResourcesYesIconTouched(int idx, GameObject go)
	{
		// The flag is cleared first so that IgnoreAllTouches and TouchedFirstSuggestion below no
		// longer block this slot.
		m_FirstSuggestionOfferPurchasePopup = false;

		if(m_FirstSuggestedChoice.m_Type == SuggestedChoice.eType.Train)
		{
			XXXBuyTrainResourcesYesIconTouched(m_FirstSuggestedChoice, m_FirstSuggestionItemCount, m_FirstSuggestion, m_FirstSuggestionAddButton);
		}
		else
		{
			XXXBuyWorkerResourcesYesIconTouched(m_FirstSuggestedChoice, m_FirstSuggestionItemCount, m_FirstSuggestion, m_FirstSuggestionAddButton);
		}

		// The popup is closed and touches come back before selecting, since TouchedFirstSuggestion
		// returns early while m_IgnoreAllTouches is true.
		BuyResourcesNoIconTouched(idx, go);

		TouchedFirstSuggestion(idx, go);
	}

	//--------------------------------------------------------------
	private void SecondSuggestionBuyResourcesYesIconTouched(int idx, GameObject go)
	{
		// Same purchase, close and select sequence as FirstSuggestionBuyResourcesYesIconTouched,
		// for the second slot.
		m_SecondSuggestionOfferPurchasePopup = false;

		if(m_SecondSuggestedChoice.m_Type == SuggestedChoice.eType.Train)
		{
			XXXBuyTrainResourcesYesIconTouched(m_SecondSuggestedChoice, m_SecondSuggestionItemCount, m_SecondSuggestion, m_SecondSuggestionAddButton);
		}
		else
		{
			XXXBuyWorkerResourcesYesIconTouched(m_SecondSuggestedChoice, m_SecondSuggestionItemCount, m_SecondSuggestion, m_SecondSuggestionAddButton);
		}

		BuyResourcesNoIconTouched(idx, go);

		TouchedSecondSuggestion(idx, go);
	}

	private void TouchedFirstSuggestionAddButton(int idx, GameObject go)
	{
		// Opens the purchase popup, then blocks the other handlers until its Yes or No button
		// closes it.
		InitXXXSuggestionOfferPurchasePopup(m_FirstSuggestedChoice, FirstSuggestionBuyResourcesYesIconTouched);
		IgnoreAllTouches(true);
	}

	private void TouchedSecondSuggestionAddButton(int idx, GameObject go)
	{
		InitXXXSuggestionOfferPurchasePopup(m_SecondSuggestedChoice, SecondSuggestionBuyResourcesYesIconTouched);
		IgnoreAllTouches(true);
	}

	//--------------------------------------------------------------

	public void SetMasterCam(Camera a_MasterCam)
	{
		m_MasterCam = a_MasterCam;
	}

	public void Instantiate3dWorkersAndTrains()
	{
		// Example: 1920x1080 gives a ratio of about 1.78 and screenScaleRatio 1.5/1.78, about
		// 0.84, so x offsets and scales are divided by 0.84, about 19% larger; at exactly 3:2
		// nothing changes.
		float screenRatio = ((float)Screen.width)/Screen.height;

		float refScreenRatio = 1.5f;
		float screenScaleRatio = refScreenRatio / screenRatio ;

		// Unlocked items swap the flat item texture for a 3D copy of the prefab under the master
		// camera; locked items keep the texture, which is rescaled instead.
		if(m_FirstSuggestedChoice.GetIsLocked() == false)
		{
			m_FirstSuggestionItemTex.enabled = false;
			m_FirstInstantiatedPrefab = (GameObject)GameObject.Instantiate(m_FirstSuggestedChoice.m_Prefab);
			m_FirstInstantiatedPrefab.transform.parent = m_MasterCam.transform;
			m_FirstInstantiatedPrefab.transform.localPosition = new Vector3(m_FirstSuggestedChoice3dGameObjectPos.x / screenScaleRatio, m_FirstSuggestedChoice3dGameObjectPos.y, m_FirstSuggestedChoice3dGameObjectPos.z);
			// Sets the base scale and rotation; the screen-ratio division below must come after
			// it, or the fixed scale would overwrite the result.
			FinishInstantiate3dWorkersAndTrains(m_FirstInstantiatedPrefab, m_FirstSuggestedChoice);

			Vector3 cScale = new Vector3(	m_FirstInstantiatedPrefab.transform.localScale.x,
											m_FirstInstantiatedPrefab.transform.localScale.y,
											m_FirstInstantiatedPrefab.transform.localScale.z);
			m_FirstInstantiatedPrefab.transform.localScale = new Vector3(	cScale.x / screenScaleRatio,
																			cScale.y / screenScaleRatio,
																			cScale.z / screenScaleRatio);
		}
		else
		{
			Vector3 cScale = new Vector3(	m_FirstSuggestionItemTex.transform.localScale.x,
											m_FirstSuggestionItemTex.transform.localScale.y,
											m_FirstSuggestionItemTex.transform.localScale.z);
			m_FirstSuggestionItemTex.transform.localScale = new Vector3(	cScale.x / screenScaleRatio,
																			cScale.y / screenScaleRatio,
																			cScale.z / screenScaleRatio);

		}

		if(m_SecondSuggestedChoice.GetIsLocked() == false)
		{
			m_SecondSuggestionItemTex.enabled = false;
			m_SecondInstantiatedPrefab = (GameObject)GameObject.Instantiate(m_SecondSuggestedChoice.m_Prefab);
			m_SecondInstantiatedPrefab.transform.parent = m_MasterCam.transform;
			m_SecondInstantiatedPrefab.transform.localPosition = new Vector3(m_SecondSuggestedChoice3dGameObjectPos.x / screenScaleRatio, m_SecondSuggestedChoice3dGameObjectPos.y, m_SecondSuggestedChoice3dGameObjectPos.z);

			FinishInstantiate3dWorkersAndTrains(m_SecondInstantiatedPrefab, m_SecondSuggestedChoice);
			
			Vector3 cScale = new Vector3(	m_SecondInstantiatedPrefab.transform.localScale.x,
											m_SecondInstantiatedPrefab.transform.localScale.y,
											m_SecondInstantiatedPrefab.transform.localScale.z);
			m_SecondInstantiatedPrefab.transform.localScale = new Vector3(	cScale.x / screenScaleRatio,
																			cScale.y / screenScaleRatio,
																			cScale.z / screenScaleRatio);
		}
		else
		{
			Vector3 cScale = new Vector3(	m_SecondSuggestionItemTex.transform.localScale.x,
											m_SecondSuggestionItemTex.transform.localScale.y,
											m_SecondSuggestionItemTex.transform.localScale.z);
			m_SecondSuggestionItemTex.transform.localScale = new Vector3(	cScale.x / screenScaleRatio,
																			cScale.y / screenScaleRatio,
																			cScale.z / screenScaleRatio);

		}

		// Scales are divided in place, so each call rescales relative to the current value.
		Vector3 curShowAllOptionsScale = new Vector3(	m_ShowAllOptionsTex.transform.localScale.x,
														m_ShowAllOptionsTex.transform.localScale.y,
														m_ShowAllOptionsTex.transform.localScale.z);
		m_ShowAllOptionsTex.transform.localScale = new Vector3(	curShowAllOptionsScale.x / screenScaleRatio,
																curShowAllOptionsScale.y / screenScaleRatio,
																curShowAllOptionsScale.z / screenScaleRatio);
	}

	private void FinishInstantiate3dWorkersAndTrains(GameObject go, SuggestedChoice sc)
	{
		// Workers are turned to the specialist angle and every other type to the train angle, then
		// the whole hierarchy is moved to layer 11.
		go.transform.localScale = m_SuggestedChoice3dGameObjectScale;

		if(sc.m_Type == SuggestedChoice.eType.Worker)
		{
			go.transform.localEulerAngles = new Vector3(0, m_SuggestedChoice3dGameObjectRotateYSpecialist, 0);
		}
		else
		{
			go.transform.localEulerAngles =  new Vector3(0, m_SuggestedChoice3dGameObjectRotateYTrain, 0);
		}

		ggUtils.SetLayer(go, 11, true);
	}

	private void Deinstantiate3dWorkersAndTrains()
	{
		if(m_FirstInstantiatedPrefab != null)
		{
			GameObject.Destroy(m_FirstInstantiatedPrefab);
		}
		if(m_SecondInstantiatedPrefab != null)
		{
			GameObject.Destroy(m_SecondInstantiatedPrefab);
		}
	}
}
