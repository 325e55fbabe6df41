/*
 * Builds the level's user-interface prefab tree in code, with each builder returning a configured
 * component or GameObject that is wired into its owner's fields. GameUIPrefab is the root and
 * builds the pre-level chooser, the HUD and the results screen. The HUD in turn builds the pause
 * popup, the rewind question and its rewind shop. Shared helpers keep the patterns alike:
 * Touchable puts a GUIDelegate on a Button, YesNo makes the yes/no popup that the purchase and
 * rewind popups extend, and PackRows lays out purchase rows. Popups and other spawned objects are
 * made with no parent argument and held as prefab references, while on-screen parts are parented
 * under their owner's transform.
 */
using System.Collections.Generic;
using UnityEngine;

// The level's UI prefabs: GameUI with its HUD, the pre-level chooser (StartOfGameUI, PopupLevelSuggestion, carousels,
// pack popups), the pause and rewind popups and the results screen (EndOfGameUI). Tappable textures carry plain names.
public static partial class Scenes
{
	static GUIDelegate Touchable(string name, float x, float y, float w, float h, Transform parent)
	{
		// Adds a GUIDelegate to the Button's own GameObject, so the button's GUITexture can be
		// reached through the delegate's guiTexture. Every icon field below that is set from a
		// delegate's guiTexture depends on this pairing.
		return Button(name, x, y, w, h, parent).gameObject.AddComponent<GUIDelegate>();
	}

	static TutorialPages TutorialPagesPrefab(string name, params string[] pages)
	{
		TutorialPages tp = Make(name).AddComponent<TutorialPages>();
		tp.m_Pages = new List<GameObject>();
		// Pages are named from the prefix plus a 1-based index, all centred at (0.5, 0.5) under
		// the TutorialPages object. For example, "SuggestionTutorial" with two strings gives
		// SuggestionTutorialPage1 and SuggestionTutorialPage2. With no strings, the page list
		// stays empty.
		for (int i = 0; i < pages.Length; i++)
			tp.m_Pages.Add(Text(name + "Page" + (i + 1), pages[i], 0.5f, 0.5f, tp.transform).gameObject);
		return Done(tp);
	}

	// A row of a pack chooser: the tappable "PackN", its background, how many and the price.
	static List<PopupPurchaseCoinsOption> PackRows(int count, Transform parent)
	{
		List<PopupPurchaseCoinsOption> rows = new List<PopupPurchaseCoinsOption>();
		for (int i = 1; i <= count; i++)
		{
			// Rows step down from 0.7 by 0.12 per index. With the count of 2 that every caller
			// uses, the rows sit at y 0.58 and 0.46. A count of 0 returns an empty list.
			float y = 0.7f - 0.12f * i;
			PopupPurchaseCoinsOption row = Make("Pack" + i + "Row", parent).AddComponent<PopupPurchaseCoinsOption>();
			row.m_Background = Button("Pack" + i + "Bg", 0.3f, y, 64, 48, row.transform);
			row.m_Delegate = Touchable("Pack" + i, 0.45f, y, 96, 48, row.transform);
			// The icon is the tappable's own texture rather than a separate one. The count and
			// price texts start empty.
			row.m_Icon = row.m_Delegate.guiTexture;
			row.m_SelectedTexture = Blank();
			row.m_CoinQtyText = Text("Pack" + i + "Count", "", 0.55f, y, row.transform);
			row.m_RealCostText = Text("Pack" + i + "Price", "", 0.65f, y, row.transform);
			rows.Add(row);
		}
		return rows;
	}

	static T YesNo<T>(string name, string title) where T : PopupYesOrNo
	{
		// Only the shared yes/no parts are set here, and the title text is parented to the popup
		// but kept in no field. Done is left to each caller, which first fills the subtype's own
		// fields such as the greyed-out texture and purchase rows.
		T p = Make(name).AddComponent<T>();
		Text(name + "Title", title, 0.5f, 0.8f, p.transform);
		// Yes and No sit side by side on one row at x 0.4 and 0.6, and their icons reuse the
		// delegates' textures.
		p.m_YesDelegate = Touchable("Yes", 0.4f, 0.2f, 96, 48, p.transform);
		p.m_NoDelegate = Touchable("No", 0.6f, 0.2f, 96, 48, p.transform);
		p.m_YesIcon = p.m_YesDelegate.guiTexture;
		p.m_NoIcon = p.m_NoDelegate.guiTexture;
		return p;
	}

	static GameObject BuyTrainsPrefab()
	{
		// The trains and workers popups are built the same way: a yes/no popup with a greyed-out
		// Yes texture and two purchase rows.
		PopupBuyTrains p = YesNo<PopupBuyTrains>("PopupBuyTrains", "Buy trains with coins");
		p.m_GreyedOutYesTexture = Blank();
		p.m_PurchaseOptions = PackRows(2, p.transform);
		return Done(p).gameObject;
	}

	static GameObject HireWorkersPrefab()
	{
		PopupHireWorkers p = YesNo<PopupHireWorkers>("PopupHireWorkers", "Hire workers with coins");
		p.m_GreyedOutYesTexture = Blank();
		p.m_PurchaseOptions = PackRows(2, p.transform);
		return Done(p).gameObject;
	}

	static PopupPurchaseCoins PurchaseCoinsPrefab()
	{
		PopupPurchaseCoins p = YesNo<PopupPurchaseCoins>("PopupPurchaseCoins", "Buy coins");
		p.m_GreyedOutYesTexture = Blank();
		p.m_PurchaseOptions = PackRows(2, p.transform);
		// The explanation is a separate object made without a parent, with its text near the top
		// of the screen (y 0.9). The popup holds it only as a prefab reference, not as a child.
		GameObject explain = Make("PurchaseCoinsExplanation");
		Text("PurchaseCoinsExplanationText", "Coins buy trains, workers and power-ups.", 0.5f, 0.9f, explain.transform);
		p.m_PurchaseCoinsExplanationPrefab = Done(explain);
		return Done(p);
	}

	static PopupBuyRewinds BuyRewindsPrefab(GameLogicGlobalSettings s)
	{
		PopupBuyRewinds p = YesNo<PopupBuyRewinds>("PopupBuyRewinds", "Buy rewinds");
		// The global settings passed from GameUIPrefab through HudPrefab end up here. Of the
		// purchase popups in this file, this is the only one that receives them.
		p.m_GameLogicGlobalSettings = s;
		p.m_GreyedOutYesTexture = Blank();
		p.m_PurchaseOptions = PackRows(2, p.transform);
		return Done(p);
	}

	// ---- the pre-level chooser ----

	static PopupLevelSuggestion SuggestionPrefab()
	{
		PopupLevelSuggestion p = Make("PopupLevelSuggestion").AddComponent<PopupLevelSuggestion>();
		Transform t = p.transform;
		p.m_OKSuggestionBGTexture = Blank();
		p.m_GreyedOutSuggestionBGTexture = Blank();
		Text("SuggestionTitle", "Suggested for this level", 0.5f, 0.85f, t);
		// Both suggestion slots come from the same loop and differ only in x (0.3 for the first,
		// 0.7 for the second). The if below routes each slot's parts into the First or Second
		// fields.
		for (int i = 1; i <= 2; i++)
		{
			float x = i == 1 ? 0.3f : 0.7f;
			string n = "Suggestion" + i;
			// Background, item picture and tap area share one centre at sizes 160, 96 and 128. The
			// add button sits below and to the right at x + 0.12, y 0.4, which is x 0.42 for the
			// first slot.
			GUITexture bg = Button(n + "Bg", x, 0.6f, 160, 160, t);
			GUITexture item = Button(n + "Item", x, 0.6f, 96, 96, t);
			GUIDelegate pick = Touchable(n, x, 0.6f, 128, 128, t);
			pick.m_OnValidTexture = Blank();
			GUIDelegate add = Touchable(n + "Add", x + 0.12f, 0.4f, 48, 48, t);
			// The count text is parented to its own CountUI object, and the popup is given both
			// the container and the text inside it as separate fields.
			GameObject countUI = Make(n + "CountUI", t);
			GUIText count = Text(n + "Count", "", x, 0.4f, countUI.transform);
			if (i == 1)
			{
				p.m_FirstSuggestionBG = bg; p.m_FirstSuggestionItemTex = item; p.m_FirstSuggestion = pick;
				p.m_FirstSuggestionAddButton = add; p.m_FirstSuggestionCountUI = countUI; p.m_FirstSuggestionItemCount = count;
			}
			else
			{
				p.m_SecondSuggestionBG = bg; p.m_SecondSuggestionItemTex = item; p.m_SecondSuggestion = pick;
				p.m_SecondSuggestionAddButton = add; p.m_SecondSuggestionCountUI = countUI; p.m_SecondSuggestionItemCount = count;
			}
		}
		p.m_ShowAllOptions = Touchable("AllOptions", 0.5f, 0.28f, 128, 48, t);
		p.m_ShowAllOptionsTex = p.m_ShowAllOptions.guiTexture;
		p.m_PlayButton = Touchable("PlayButton", 0.5f, 0.12f, 128, 48, t);
		// The tutorial is its own TutorialPages object, made without a parent, with two pages.
		p.m_TutorialPages = TutorialPagesPrefab("SuggestionTutorial",
			"Pick a suggested train or worker for this level, or none.", "Then tap Play.");
		return Done(p);
	}

	static CircleMenu CircleMenuPrefab(string name, Rect swipeArea, Vector3 positionInCamera)
	{
		GameObject go = Make(name);
		// Each carousel gets a ggMoveGameObject set to rotate rather than animate, plus a
		// CircleMenu whose swipe area is in screen fractions and whose position is in camera
		// space.
		ggMoveGameObject move = go.AddComponent<ggMoveGameObject>();
		move.m_Animate = false;
		move.m_Rotate = true;
		CircleMenu cm = go.AddComponent<CircleMenu>();
		cm.m_SwipeTouchAreaInScreenPct = swipeArea;
		cm.m_PositionInCameraSpace = positionInCamera;
		cm.m_AnimationDuration = 0.5f;
		// The prefab list starts empty; nothing in this builder adds entries to it.
		cm.m_Prefabs = new List<GameObject>();
		return Done(cm);
	}

	static GameObject StartOfGameUIPrefab()
	{
		StartOfGameUI ui = Make("StartOfGameUI").AddComponent<StartOfGameUI>();
		Transform t = ui.transform;
		// The four popups are built first and held as prefab references. Everything else in the
		// chooser is parented under the StartOfGameUI transform.
		ui.m_PopupLevelSuggestionPrefab = SuggestionPrefab();
		ui.m_PopupBuyTrainsPrefab = BuyTrainsPrefab();
		ui.m_PopupHireWorkersPrefab = HireWorkersPrefab();
		ui.m_PopupPurchaseCoinsPrefab = PurchaseCoinsPrefab();
		GameObject wallet = Make("Wallet", t);
		ui.m_CoinCountUI = wallet.AddComponent<CoinCountUI>();
		ui.m_CoinCountUI.m_GuiText = Text("WalletCoins", "0", 0.8f, 0.95f, wallet.transform);
		ui.m_PurchaseCoinsButton = Touchable("BuyCoins", 0.93f, 0.93f, 64, 48, t);
		// A swipe ending on the right half turns the trains, on the left half the workers (swipes start mid-screen).
		ui.m_TrainCircleMenuPrefab = CircleMenuPrefab("TrainCarousel", new Rect(0.5f, 0, 0.5f, 1), new Vector3(0, 2, 12));
		// Both carousels sit 12 units in front of the camera, trains 2 units above centre and
		// workers 2 below. Likewise, the train name and add button are placed higher on screen (y
		// 0.72) than the worker ones (y 0.35).
		ui.m_WorkerCircleMenuPrefab = CircleMenuPrefab("WorkerCarousel", new Rect(0, 0, 0.5f, 1), new Vector3(0, -2, 12));
		ui.m_TrainText = Text("TrainName", "", 0.5f, 0.72f, t);
		ui.m_AddTrainsButton = Touchable("AddTrains", 0.75f, 0.72f, 48, 48, t);
		ui.m_CarriageText = Text("CarriageCount", "", 0.3f, 0.6f, t);
		ui.m_AddCarriageButton = Touchable("AddCarriage", 0.2f, 0.6f, 48, 48, t);
		ui.m_WorkerText = Text("WorkerName", "", 0.5f, 0.35f, t);
		ui.m_AddWorkersButton = Touchable("AddWorkers", 0.75f, 0.35f, 48, 48, t);
		// This Play button is a different object from the suggestion popup's PlayButton, though
		// both share the name, size and position.
		ui.m_PlayButton = Touchable("PlayButton", 0.5f, 0.12f, 128, 48, t);
		ui.m_BackButton = Touchable("Back", 0.15f, 0.12f, 96, 48, t);
		return Done(ui).gameObject;
	}

	// ---- HUD ----

	static MinusX MinusXPrefab()
	{
		MinusX m = Make("MinusX").AddComponent<MinusX>();
		// The text, mover and fader all live on the single MinusX GameObject, with m_AutoSuicide
		// turned on for the fader.
		m.m_Text = m.gameObject.AddComponent<GUIText>();
		m.m_Text.text = "-X";
		m.m_MoveGO = m.gameObject.AddComponent<ggMoveGameObject>();
		m.m_FadeGui = m.gameObject.AddComponent<ggFadeGui>();
		m.m_FadeGui.m_AutoSuicide = true;
		return Done(m);
	}

	static GameObject HudPrefab(Tutorial rewindPurchaseTutorial, GameLogicGlobalSettings s)
	{
		// The HUD root is made without a parent and every HUD part below is parented under it. The
		// pause and rewind popups are made separately and reach the HUD only through icon fields.
		GameObject hud = Make("InGameplayUI");
		Transform t = hud.transform;

		Score score = Make("Score", t).AddComponent<Score>();
		score.m_GuiTexture = Button("CoinIcon", 0.05f, 0.95f, 32, 32, score.transform);
		score.m_GuiText = Text("Coins", "0", 0.08f, 0.96f, score.transform);
		score.m_FlashIconTexture = Blank();
		score.m_MinusXPrefab = MinusXPrefab();

		WoodStock wood = Make("WoodStock", t).AddComponent<WoodStock>();
		wood.m_GuiTexture = Button("WoodIcon", 0.2f, 0.95f, 32, 32, wood.transform);
		wood.m_GuiText = Text("Wood", "0", 0.23f, 0.96f, wood.transform);

		// The timer is a GUIText with a Timer component added, kept in no field.
		Text("Timer", "0", 0.45f, 0.96f, t).gameObject.AddComponent<Timer>();
		GUIText level = Text("CurrentLevel", "", 0.5f, 0.03f, t);
		level.gameObject.AddComponent<ggDisplayCurrentLevel>();
		// The level label is always created and gets a debug-mode component. The framerate display
		// below, by contrast, is only created if debug mode is on at the moment the HUD is built.
		level.gameObject.AddComponent<DisableGUITextWhenNotInDebugMode>();
		if (GameApplication.IsGameInDebugMode())
			Make("Framerate", t).AddComponent<ggDisplayFramerate>();
		Button("TreasureIcon", 0.35f, 0.95f, 32, 32, t).gameObject.AddComponent<TreasureIcon>();

		PassengerCollectedInGameUI passengers = Make("PassengerUI", t).AddComponent<PassengerCollectedInGameUI>();
		passengers.m_GuiTextures = new List<GUITexture>();
		LetterCollectedInGameUI letters = Make("LetterUI", t).AddComponent<LetterCollectedInGameUI>();
		letters.m_LettersGuiTextures = new List<GUITexture>();
		letters.m_LettersGuiTexts = new List<GUIText>();
		letters.m_LetterSlotTexture = Blank();
		// Six passenger slots and six letter slots share columns at x = 0.55 + 0.05 * i, running
		// from 0.60 for i = 1 to 0.85 for i = 6. The letter row (y 0.88) sits below the passenger
		// row (y 0.95).
		for (int i = 1; i <= 6; i++)
		{
			GUITexture slot = Button("PassengerSlot" + i, 0.55f + 0.05f * i, 0.95f, 32, 32, passengers.transform);
			// The slot's texture is cleared, so a slot shows nothing until a texture is assigned.
			slot.texture = null;
			passengers.m_GuiTextures.Add(slot);
			GUITexture box = Button("LetterSlot" + i, 0.55f + 0.05f * i, 0.88f, 32, 32, letters.transform);
			box.texture = null;
			letters.m_LettersGuiTextures.Add(box);
			// Each letter text is a child of its slot box and sits 0.01 above it.
			letters.m_LettersGuiTexts.Add(Text("Letter" + i, "", 0.55f + 0.05f * i, 0.89f, box.transform));
		}

		PauseIcon pause = Button("PauseIcon", 0.95f, 0.95f, 48, 48, t).gameObject.AddComponent<PauseIcon>();
		// The pause popup is made without a parent and is reached only through the pause icon's
		// prefab field. Its three buttons stack at y 0.6, 0.45 and 0.3.
		PopupPause popup = Make("PopupPause").AddComponent<PopupPause>();
		Text("PausedTitle", "Paused", 0.5f, 0.8f, popup.transform);
		popup.m_ContinueDelegate = Touchable("Continue", 0.5f, 0.6f, 128, 48, popup.transform);
		popup.m_RestartDelegate = Touchable("Restart", 0.5f, 0.45f, 128, 48, popup.transform);
		popup.m_StopDelegate = Touchable("Stop", 0.5f, 0.3f, 128, 48, popup.transform);
		popup.m_ContinueIcon = popup.m_ContinueDelegate.guiTexture;
		popup.m_RestartIcon = popup.m_RestartDelegate.guiTexture;
		popup.m_StopIcon = popup.m_StopDelegate.guiTexture;
		pause.m_PopupPausePrefab = Done(popup);

		RewindIcon rewind = Button("RewindIcon", 0.95f, 0.08f, 48, 48, t).gameObject.AddComponent<RewindIcon>();
		rewind.m_Icon = rewind.guiTexture;
		// The pulsator is given the same texture that the rewind icon shows.
		rewind.m_IconPulsator = rewind.gameObject.AddComponent<IconPulsator>();
		rewind.m_IconPulsator.m_Icon = rewind.m_Icon;
		// The rewind question extends the yes/no popup with a rewinds-left count and a + button
		// beside it, greyed-out textures for Yes and +, and a rewind shop built from the same
		// settings.
		PopupRewindQuestion question = YesNo<PopupRewindQuestion>("PopupRewindQuestion", "Rewind the last piece of track?");
		question.m_RewindCountText = Text("RewindsLeft", "0", 0.5f, 0.6f, question.transform);
		question.m_AddRewindDlg = Touchable("AddRewinds", 0.65f, 0.6f, 48, 48, question.transform);
		question.m_GreyedOutYesIcon = Blank();
		question.m_GreyedOutAddIcon = Blank();
		question.m_PopupBuyRewindsPrefab = BuyRewindsPrefab(s);
		rewind.m_RewindPopupPrefab = Done(question);
		// The intro tutorial is built here, while the purchase tutorial is built by GameUIPrefab
		// and passed in. Only the purchase tutorial's GameObject is stored.
		rewind.m_RewindIntroTutorialPrefab = TutorialObject("RewindIntroTutorial", "Oops, that track leads nowhere: tap rewind to take it back.", false, true).gameObject;
		rewind.m_RewindPurchaseTutorialPrefab = rewindPurchaseTutorial.gameObject;

		TrainPowerUpIcon power = Button("PowerUpIcon", 0.05f, 0.08f, 48, 48, t).gameObject.AddComponent<TrainPowerUpIcon>();
		power.m_Icon = power.guiTexture;
		// The power-up detail is a plain Button just above the power-up icon (y 0.16 against
		// 0.08), kept in its own field.
		power.m_TrainPowerupIconDetail = Button("PowerUpDetail", 0.05f, 0.16f, 32, 32, t);
		AddExtraWorkerIcon extra = Button("ExtraWorkerIcon", 0.15f, 0.08f, 48, 48, t).gameObject.AddComponent<AddExtraWorkerIcon>();
		extra.m_Icon = extra.guiTexture;
		return Done(hud);
	}

	// ---- results ----

	static EndGameUIStarsLayout StarsLayoutPrefab(int count)
	{
		EndGameUIStarsLayout l = Make(count + "StarsLayout").AddComponent<EndGameUIStarsLayout>();
		l.m_GuiTextures = new List<GUITexture>();
		l.m_PassengerTransform = new List<Transform>();
		for (int i = 1; i <= count; i++)
		{
			// Centres the row on x 0.5 with a 0.08 step. For 3 stars, (count + 1) / 2 is 2 and x
			// runs 0.42, 0.50, 0.58; for 6 stars it is 3.5 and x runs from 0.30 to 0.70. The 2f
			// keeps the halving in floating point; integer division would give 3 for 6 stars and
			// shift the whole row right by 0.04.
			float x = 0.5f + (i - (count + 1) / 2f) * 0.08f;
			l.m_GuiTextures.Add(Button("Star" + i, x, 0.65f, 48, 48, l.transform));
			GameObject seat = Make("Star" + i + "Passenger", l.transform);
			// Each passenger seat is an empty object placed directly at its star's x, with y 0.55
			// and z 5, below the star at y 0.65.
			seat.transform.position = new Vector3(x, 0.55f, 5);
			l.m_PassengerTransform.Add(seat.transform);
		}
		return Done(l);
	}

	static GameObject EndOfGameUIPrefab()
	{
		EndOfGameUI ui = Make("EndOfGameUI").AddComponent<EndOfGameUI>();
		Transform t = ui.transform;
		// Every message below is made by Loc under this strings child from an English and a French
		// text. The {0} and {1} placeholders are kept inside the texts.
		GameObject say = Make("strings", t);
		ui.m_GameWonLocString = Loc(say, "You brought {0} of {1} passengers!", "{0} passagers sur {1} sont arrivés !");
		ui.m_PerfectGameWonLocString = Loc(say, "Perfect! Every passenger arrived!", "Parfait ! Tous les passagers sont arrivés !");
		ui.m_FoundSecretLevelLocString = Loc(say, "You found a secret level!", "Vous avez trouvé un niveau secret !");
		ui.m_PuzzleLevelCollectedOKLocString = Loc(say, "You spelled the word!", "Vous avez trouvé le mot !");
		ui.m_PuzzleLevelCollectedWrongLocString = Loc(say, "All the letters, but in the wrong order!", "Toutes les lettres, mais dans le désordre !");
		ui.m_PuzzleLevelNotCollectedLocString = Loc(say, "Some letters are missing!", "Il manque des lettres !");
		ui.m_PuzzleLevelRewardLocString = Loc(say, "Your reward", "Votre récompense");
		ui.m_GameLostLocString = Loc(say, "No passenger arrived...", "Aucun passager n'est arrivé...");
		ui.m_TrainCrashedLocString = Loc(say, "The train crashed!", "Le train a déraillé !");
		ui.m_FacebookMsgDefaultLevel_1star = Loc(say, "1 star on level {0}!", "1 étoile au niveau {0} !");
		ui.m_FacebookMsgDefaultLevel_2stars = Loc(say, "2 stars on level {0}!", "2 étoiles au niveau {0} !");
		ui.m_FacebookMsgDefaultLevel_3stars = Loc(say, "3 stars on level {0}!", "3 étoiles au niveau {0} !");
		ui.m_FacebookMsgDefaultLevel_4stars = Loc(say, "4 stars on level {0}!", "4 étoiles au niveau {0} !");
		ui.m_FacebookMsgDefaultLevel_5stars = Loc(say, "5 stars on level {0}!", "5 étoiles au niveau {0} !");
		ui.m_FacebookMsgDefaultLevel_6stars = Loc(say, "6 stars on level {0}!", "6 étoiles au niveau {0} !");
		ui.m_FacebookMsgFoundSecretLevel = Loc(say, "I found the secret level after level {0}!", "J'ai trouvé le niveau secret après le niveau {0} !");
		ui.m_FacebookMsgFoundSecretTreasure = Loc(say, "I found the treasure of level {0}!", "J'ai trouvé le trésor du niveau {0} !");
		ui.m_FacebookMsgPuzzleLevel = Loc(say, "I spelled the word of level {0}!", "J'ai trouvé le mot du niveau {0} !");

		GameObject state = Make("GameState", t);
		// The result title, panel and final score are grouped under GameState. The final score has
		// its own child, so its coin icon, border and text share one transform.
		ui.m_GameStateGO = state.transform;
		ui.m_GameStateGUIText = Text("ResultTitle", "", 0.5f, 0.82f, state.transform);
		ui.m_FinalScoreBGTexture = Button("ResultPanel", 0.5f, 0.5f, 400, 300, state.transform);
		GameObject final = Make("FinalScore", state.transform);
		ui.m_FinalScoreTransform = final.transform;
		ui.m_FinalScoreCoinIcon = Button("FinalScoreCoin", 0.45f, 0.45f, 32, 32, final.transform);
		ui.m_FinalScoreBoarder = Button("FinalScoreBorder", 0.5f, 0.45f, 160, 40, final.transform);
		ui.m_FinalScoreGUIText = Text("FinalScoreCoins", "0", 0.5f, 0.46f, final.transform);

		GameObject[] rows = new GameObject[3];
		GUITexture[] pics = new GUITexture[3];
		GUIText[] marks = new GUIText[3];
		string[] medals = { "Gold", "Silver", "Bronze" };
		// Rows run Gold, Silver, Bronze from the top at y 0.7, 0.6 and 0.5, with their texts 0.01
		// higher.
		for (int i = 0; i < 3; i++)
		{
			rows[i] = Make("Leader" + medals[i], t);
			pics[i] = Button("Leader" + medals[i] + "Pic", 0.1f, 0.7f - 0.1f * i, 40, 40, rows[i].transform);
			// The first text is the score that UpdateGold/Silver/Bronze write; the second marks the player's row.
			Text("Leader" + medals[i] + "Score", "", 0.15f, 0.71f - 0.1f * i, rows[i].transform);
			marks[i] = Text("Leader" + medals[i] + "Player", "<", 0.22f, 0.71f - 0.1f * i, rows[i].transform);
		}
		// Each medal's fields take the row, picture and marker text from the same index, so the
		// arrays must stay in the order of the medal names.
		ui.m_UIsGold = rows[0]; ui.m_ScorePicGold = pics[0]; ui.m_ScoreGuiTextGold = marks[0];
		ui.m_UIsSilver = rows[1]; ui.m_ScorePicSilver = pics[1]; ui.m_ScoreGuiTextSilver = marks[1];
		ui.m_UIsBronze = rows[2]; ui.m_ScorePicBronze = pics[2]; ui.m_ScoreGuiTextBronze = marks[2];

		// Continue, Restart and Stop sit in a row at x 0.3, 0.5 and 0.7. The share button stands
		// apart on the right, with its "+{0}" bonus text just below at y 0.22.
		ui.m_ContinueGuiDelegate = Touchable("Continue", 0.3f, 0.15f, 128, 48, t);
		ui.m_RestartGuiDelegate = Touchable("Restart", 0.5f, 0.15f, 128, 48, t);
		ui.m_StopGuiDelegate = Touchable("Stop", 0.7f, 0.15f, 128, 48, t);
		ui.m_FacebookGuiDelegate = Touchable("Share", 0.88f, 0.3f, 64, 48, t);
		ui.m_ContinueGuiTexture = ui.m_ContinueGuiDelegate.guiTexture;
		ui.m_RestartGuiTexture = ui.m_RestartGuiDelegate.guiTexture;
		ui.m_StopGuiTexture = ui.m_StopGuiDelegate.guiTexture;
		ui.m_FacebookGuiTexture = ui.m_FacebookGuiDelegate.guiTexture;
		ui.m_FacebookIconGreyedOut = Blank();
		ui.m_ContinueGreyedOut = Blank();
		GameObject bonus = Make("ShareBonus", t);
		Text("ShareBonusText", "+{0}", 0.88f, 0.22f, bonus.transform);
		ui.m_FacebookPostCoinBonusGO = bonus;

		// Two star layouts are prepared, one with three stars and one with six, each a parentless
		// object held as a prefab.
		ui.m_3StarsLayoutPrefab = StarsLayoutPrefab(3);
		ui.m_6StarsLayoutPrefab = StarsLayoutPrefab(6);
		ui.m_StarOK = Blank();
		ui.m_StarFailed = Blank();
		ui.m_StarFailedButOKFromPreviousRun = Blank();
		ui.m_SoundFxOneStar = Clip("one_star", 0.5f);
		ui.m_SoundFxTwoStars = Clip("two_stars", 0.5f);
		ui.m_SoundFxThreeStars = Clip("three_stars", 0.5f);
		ui.m_UpdateFinalScoreAnimDurationPerCoin = 1;

		// The results screen gets its own wallet, laid out like the one in StartOfGameUIPrefab at
		// (0.8, 0.95).
		GameObject wallet = Make("Wallet", t);
		ui.m_CoinCountUI = wallet.AddComponent<CoinCountUI>();
		ui.m_CoinCountUI.m_GuiText = Text("WalletCoins", "0", 0.8f, 0.95f, wallet.transform);

		TreasureEndGameUI treasure = Make("TreasureReward", t).AddComponent<TreasureEndGameUI>();
		treasure.m_RewardText = Text("TreasureRewardText", "", 0.5f, 0.35f, treasure.transform);
		treasure.m_CongratsText = Text("TreasureCongrats", "", 0.5f, 0.4f, treasure.transform);
		treasure.m_RewardIcon = Button("TreasureRewardIcon", 0.4f, 0.35f, 32, 32, treasure.transform);
		// Both treasure icons have their textures cleared, so they show nothing until a texture is
		// set.
		treasure.m_RewardIcon.texture = null;
		treasure.m_TreasureIcon = Button("TreasureRewardChest", 0.35f, 0.35f, 32, 32, treasure.transform);
		treasure.m_TreasureIcon.texture = null;
		ui.m_TreasureEndGameUI = treasure;

		// The treasure and special-passenger screens are parentless prefabs, each with a text and
		// the renderer of a Shape child. The special passenger also gets a seat transform and is
		// put on the popup UI layer.
		EndGameUIShowTreasure show = Make("ShowTreasure").AddComponent<EndGameUIShowTreasure>();
		show.m_RewardText = Text("ShowTreasureText", "", 0.5f, 0.5f, show.transform);
		show.m_QuadRenderer = Shape("ShowTreasureQuad", show.transform).GetComponent<Renderer>();
		ui.m_EndGameUIShowTreasurePrefab = Done(show);
		EndGameUIShowSpecialPassenger vip = Make("ShowSpecialPassenger").AddComponent<EndGameUIShowSpecialPassenger>();
		vip.m_RewardText = Text("SpecialPassengerReward", "", 0.5f, 0.5f, vip.transform);
		vip.m_SpecialPassengerDesc = Text("SpecialPassengerName", "", 0.5f, 0.6f, vip.transform);
		vip.m_BottomText = Text("SpecialPassengerThanks", "Thank you for the ride!", 0.5f, 0.3f, vip.transform);
		vip.m_QuadRenderer = Shape("SpecialPassengerQuad", vip.transform).GetComponent<Renderer>();
		vip.m_SpecialPassengerTransform = Make("SpecialPassengerSeat", vip.transform).transform;
		vip.m_LayerForPassenger = Popup.UI_LAYER;
		ui.m_EndGameUIShowSpecialPassengerPrefab = Done(vip);

		// The puzzle reward keeps no field for its text or icon; only the parentless object is
		// stored.
		GameObject reward = Make("PuzzleReward");
		Text("PuzzleRewardText", "", 0.5f, 0.3f, reward.transform);
		Button("PuzzleRewardIcon", 0.4f, 0.3f, 32, 32, reward.transform);
		ui.m_PuzzleRewardPrefab = Done(reward);
		// The puzzle positions are fixed values. The share icon position matches the Share button
		// at (0.88, 0.3), and letters are spaced 0.06 apart.
		ui.m_PuzzleTextPosition = new Vector2(0.5f, 0.8f);
		ui.m_PuzzleFailedTextPosition = new Vector2(0.5f, 0.8f);
		ui.m_PuzzleCoinScorePosition = new Vector2(0, -0.1f);
		ui.m_PuzzleFacebookIconPosition = new Vector2(0.88f, 0.3f);
		ui.m_PuzzleFacebookCoinBonusIconPosition = new Vector2(0, 0);
		ui.m_PuzzleLettersPosition = new Vector2(0.5f, 0.6f);
		ui.m_PuzzleFailedLettersPosition = new Vector2(0.5f, 0.6f);
		ui.m_PuzzleBlueBg = new Vector2(0, 0);
		ui.m_PuzzleFailedBlueBg = new Vector2(0, 0);
		ui.m_PuzzleLettersSpaceBetweenEachLetter = 0.06f;
		return Done(ui).gameObject;
	}

	// ---- GameUI ----

	static GameUI GameUIPrefab(GameLogicGlobalSettings s)
	{
		// Parts are built in a fixed order: loading popup, tutorial OK button and master camera,
		// then the chooser, HUD, results screen and puzzle tutorial.
		GameUI ui = Make("GameUI").AddComponent<GameUI>();
		ui.m_GameLogicGlobalSettings = s;
		Popup loading = LoadingPopupPrefab();
		ui.m_LoadingPopupPrefab = Done(loading);
		ui.m_TutoOKDelegate = Touchable("TutoOK", 0.5f, 0.3f, 96, 48, ui.transform);
		ui.m_TutoOK = ui.m_TutoOKDelegate.guiTexture;
		// The OK button pulses its own texture, in the same way as the rewind icon.
		ui.m_TutoOK.gameObject.AddComponent<IconPulsator>().m_Icon = ui.m_TutoOK;
		ui.m_MasterCam = Make("MasterCam", ui.transform).AddComponent<Camera>();
		// Depth 1 makes Unity render this camera after any camera of lower depth, so its view is
		// drawn on top of theirs.
		ui.m_MasterCam.depth = 1;
		ui.m_StartGameUIPrefab = StartOfGameUIPrefab();
		// The rewind purchase tutorial is made here and handed to the HUD, together with the
		// settings that reach the rewind shop.
		ui.m_InGameplayUIPrefab = HudPrefab(TutorialObject("RewindPurchaseTutorial", "No rewind left: tap + to get more.", true, true), s);
		ui.m_EndGameUIPrefab = EndOfGameUIPrefab();
		// The puzzle tutorial is built with two pages and held as a parentless prefab.
		ui.m_PuzzleLevelTutorialPages = TutorialPagesPrefab("PuzzleTutorial",
			"Pick up the letters in the right order to spell the word.", "Wood is free on puzzle levels.");
		return Done(ui);
	}
}
