/*
 * Builds the front-end scenes in code: the timed splash, the home screen with its settings and
 * sign-in popups, the backend debug panel and the world map. It also holds small factories (audio
 * manager, localized strings, buttons, materials, shapes, 3D labels, loading popups) that the
 * level builders reuse. Every localized string here is a LocalizedString component added to some
 * object, pairing an English and a French text. The map reads Levels and SecretLevel, places one
 * icon per level, and gives each icon a MapIconLook that rewrites a text label every frame from
 * the icon's material, its star children and any treasure child. The backend panel copies
 * BackendUrl and BackendGameID when it is built, so StartBackend has to have run first for the
 * panel to get a URL.
 */
using System.Collections.Generic;
using UnityEngine;

// The splash screen, the world map and the backend's debug panel.
public static partial class Scenes
{
	/// <summary>
	/// The splash length in seconds; it reaches ggComponentSuicide as the single entry of its
	/// m_Params array.
	/// </summary>
	public const float SplashSeconds = 2.5f;

	static void BuildSplash()
	{
		MainCamera(new Vector3(0, 0, -10), Quaternion.identity);
		GameObject splash = Make("SplashScreen");
		splash.AddComponent<SplashScreen>();
		// Its object goes when the splash time is over; SplashScreen.OnDestroy then loads the home screen.
		splash.AddComponent<ggComponentSuicide>().m_Params = new float[] { SplashSeconds };
		Button("Logo", 0.5f, 0.5f, 256, 128, splash.transform);
	}

	/// <summary>
	/// Each popup is built with its buttons and texts parented to the popup's own transform, so
	/// they belong to the popup and not to the home screen's root.
	/// </summary>
	static void BuildHome()
	{
		MainCamera(new Vector3(0, 0, -10), Quaternion.identity);
		AudioManager();
		GameObject go = Make("HomeScreen");
		HomeScreen home = go.AddComponent<HomeScreen>();
		home.m_Music = go.AddComponent<AudioSource>();
		// The home music is a 60-second clip on the screen's own AudioSource, set to loop.
		home.m_Music.clip = Clip("home_music", 60);
		home.m_Music.loop = true;
		home.m_PlayButton = Button("Play", 0.5f, 0.5f);
		home.m_SettingsButton = Button("Settings", 0.3f, 0.2f);
		home.m_PlayGamesButton = Button("PlayGames", 0.7f, 0.2f);
		GUIText version = Text("Version", "", 0.92f, 0.04f);
		version.gameObject.AddComponent<ggDisplayCurrentBundleVersion>();
		version.gameObject.AddComponent<DisableGUITextWhenNotInDebugMode>();

		PopupSettings settings = Prefab<PopupSettings>("PopupSettings");
		Transform s = settings.transform;
		// Each toggle keeps two strings. The one stored as LocEnable reads "off" and LocDisable
		// reads "on", so the Enable text is the wording for the off state; keep that pairing when
		// rewording.
		settings.m_MusicButtonDelegate = Touchable("Music", 0.3f, 0.7f, s);
		settings.m_MusicButtonText = Text("MusicText", "", 0.3f, 0.62f, s);
		settings.m_MusicButtonLocEnable = Loc(s.gameObject, "Music: off", "Musique : non");
		settings.m_MusicButtonLocDisable = Loc(s.gameObject, "Music: on", "Musique : oui");
		settings.m_SoundFXButtonDelegate = Touchable("SoundFX", 0.7f, 0.7f, s);
		settings.m_SoundFXButtonText = Text("SoundFXText", "", 0.7f, 0.62f, s);
		settings.m_SoundFXButtonLocEnable = Loc(s.gameObject, "Sound FX: off", "Effets sonores : non");
		settings.m_SoundFXButtonLocDisable = Loc(s.gameObject, "Sound FX: on", "Effets sonores : oui");
		// The profile toggle follows the same pairing: LocEnable holds the "connect" wording,
		// LocDisable the "disconnect" one.
		settings.m_FacebookButtonDelegate = Touchable("Facebook", 0.3f, 0.45f, s);
		settings.m_FacebookButtonText = Text("FacebookText", "", 0.3f, 0.37f, s);
		settings.m_FacebookButtonLocEnable = Loc(s.gameObject, "Facebook: connect", "Facebook : se connecter");
		settings.m_FacebookButtonLocDisable = Loc(s.gameObject, "Facebook: disconnect", "Facebook : se déconnecter");
		settings.m_RestorePurchasesButtonDelegate = Touchable("RestorePurchases", 0.7f, 0.45f, s);
		settings.m_CreditsButtonDelegate = Touchable("Credits", 0.3f, 0.2f, s);
		settings.m_BackButtonDelegate = Touchable("Back", 0.7f, 0.2f, s);
		settings.m_MusicOffTexture = Blank();
		settings.m_SoundFXOffTexture = Blank();
		home.m_PopupSettingsPrefab = settings;

		PopupPGSMenu pgs = Prefab<PopupPGSMenu>("PopupPlayGames");
		Transform p = pgs.transform;
		// One delegate serves both sign-in and sign-out. m_SignOutButton is that same object's
		// GUITexture, and the two Loc strings and two textures describe the two states.
		pgs.m_SignoutButtonDelegate = Touchable("SignInOut", 0.5f, 0.7f, p);
		pgs.m_SignOutButton = pgs.m_SignoutButtonDelegate.guiTexture;
		pgs.m_SignoutButtonText = Text("SignInOutText", "", 0.5f, 0.62f, p);
		pgs.m_SignoutButtonLoc = Loc(p.gameObject, "Sign out", "Se déconnecter");
		pgs.m_SigninButtonLoc = Loc(p.gameObject, "Sign in", "Se connecter");
		pgs.m_SigninTexture = Blank();
		pgs.m_SignoutTexture = Blank();
		pgs.m_ShowAchievementsButtonDelegate = Touchable("Achievements", 0.5f, 0.45f, p);
		pgs.m_ShowAchievementsButtonText = Text("AchievementsText", "", 0.5f, 0.37f, p);
		pgs.m_ShowAchievementsButtonLoc = Loc(p.gameObject, "Achievements", "Succès");
		pgs.m_BackButtonDelegate = Touchable("Back", 0.5f, 0.2f, p);
		home.m_PopupPGSMenuPrefab = pgs;

		// The credits prefab is only a holder with one centred text child.
		home.m_CreditsPrefab = Prefab("Credits");
		Text("CreditsText", "Credits: the game's makers", 0.5f, 0.5f, home.m_CreditsPrefab.transform);
	}

	/// <summary>
	/// The panel gets copies of the static URL and game ID at build time. If StartBackend has not
	/// run, BackendUrl is still null here, and later assignments to BackendUrl do not reach the
	/// panel.
	/// </summary>
	static void BuildBackend()
	{
		MainCamera(new Vector3(0, 0, -10), Quaternion.identity);
		BCUITest panel = Make("BCUITest").AddComponent<BCUITest>();
		panel.m_BirdCageURL = BackendUrl;
		panel.m_GameID = BackendGameID;
	}

	/// <summary>
	/// Two AudioSources sit on one object, one for default sounds and one for voices; the builders
	/// in this document discard the returned manager.
	/// </summary>
	public static ggAudioManager AudioManager()
	{
		GameObject go = Make("AudioManager");
		ggAudioManager am = go.AddComponent<ggAudioManager>();
		am.m_DefaultAudio = go.AddComponent<AudioSource>();
		am.m_VoiceAudio = go.AddComponent<AudioSource>();
		return am;
	}

	/// <summary>
	/// Each call adds a new LocalizedString component, so calls on one object stack up: the
	/// settings popup root ends with six, each returned instance a separate component. English is
	/// listed first, French second.
	/// </summary>
	public static LocalizedString Loc(GameObject on, string english, string french)
	{
		LocalizedString loc = on.AddComponent<LocalizedString>();
		loc.m_LocalizedStringItemList = new List<LocalizedString.LocalizedStringItem>
		{
			new LocalizedString.LocalizedStringItem(SystemLanguage.English) { m_Text = english },
			new LocalizedString.LocalizedStringItem(SystemLanguage.French) { m_Text = french },
		};
		return loc;
	}

	// A GUITexture button with its GUIDelegate.
	public static GUIDelegate Touchable(string name, float x, float y, Transform parent = null)
	{
		// The delegate sits on the button's own object at a fixed 96 by 48 size, so its guiTexture
		// is that button's texture, which the map and popups read back.
		return Button(name, x, y, 96, 48, parent).gameObject.AddComponent<GUIDelegate>();
	}

	public static Material Mat(string name)
	{
		// Each call makes a new Material, so two calls with one name give two distinct objects.
		// The map's "locked" material and the special passengers screen's "locked" material do not
		// compare equal. The name is what MapIconLook prints.
		Material m = new Material(Shader.Find("Diffuse"));
		m.name = name;
		return m;
	}

	public static GameObject Shape(string name, Transform parent = null, string material = "blank")
	{
		GameObject go = Make(name, parent);
		// The default material name "blank" gives a plain shape whose meaning is carried by its
		// name or label.
		go.AddComponent<MeshRenderer>().material = Mat(material);
		return go;
	}

	public static GameObject Label3D(string name, string text, Transform parent = null)
	{
		// The TextMesh draws through the MeshRenderer that Shape already added, which is why
		// MapIconLook hides a label by disabling its renderer.
		GameObject go = Shape(name, parent);
		go.AddComponent<TextMesh>().text = text;
		return go;
	}

	// The loading popup and its tip, shown while a level or the map loads.
	public static Popup LoadingPopupPrefab()
	{
		Popup p = Prefab<Popup>("LoadingPopup");
		Text("LoadingText", "Loading...", 0.5f, 0.5f, p.transform);
		return p;
	}

	public static LoadingTip LoadingTipPrefab(string tip)
	{
		// The tip text sits lower on screen (0.35) than the loading text (0.5), and m_ChildGuiText
		// keeps a handle on it.
		LoadingTip t = Prefab<LoadingTip>("LoadingTip");
		t.m_ChildGuiText = Text("TipText", tip, 0.5f, 0.35f, t.transform);
		return t;
	}

	/// <summary>
	/// BuildMap builds this twice from one layout, once for the normal panel and once for the
	/// reverted one. The background, leader and medal pictures are plain named children, while the
	/// treasure picture, the four texts and the play collider are stored in fields.
	/// </summary>
	static PreLevelUI PreLevelUIPrefab(string name)
	{
		PreLevelUI ui = Prefab<PreLevelUI>(name);
		Transform root = ui.transform;
		Shape("bg", root);
		GameObject leaders = Make("leader_bgs", root);
		Shape("leader_bg", leaders.transform);
		Shape("gold_pic", root);
		Shape("silver_pic", root);
		Shape("bronze_pic", root);
		ui.m_TreasurePic = Shape("treasure_pic", root).GetComponent<Renderer>();
		ui.m_LevelIdText = Label3D("level_id", "", root).GetComponent<TextMesh>();
		ui.m_GoldText = Label3D("gold_text", "", root).GetComponent<TextMesh>();
		ui.m_SilverText = Label3D("silver_text", "", root).GetComponent<TextMesh>();
		ui.m_BronzeText = Label3D("bronze_text", "", root).GetComponent<TextMesh>();
		GameObject play = Label3D("play", "Play", root);
		ui.m_StartButtonSphereCollider = play.AddComponent<SphereCollider>();
		return ui;
	}

	static GameObject StarsPrefab(int count)
	{
		// The prefab is named after its count ("3Stars", "6Stars"), which MapIconLook's "Stars"
		// match finds. The stars are spaced one unit apart and centred: for count 3, x = i - 2
		// gives -1, 0, 1; for count 6, x = i - 3.5 runs from -2.5 to 2.5.
		GameObject stars = Prefab(count + "Stars");
		for (int i = 1; i <= count; i++)
			Shape("star" + i, stars.transform).transform.localPosition = new Vector3(i - (count + 1) / 2f, 0, 0);
		return stars;
	}

	static GameObject MapLevel(string scene, Vector3 position, MapScreen map)
	{
		// A 3 by 3 by 1 solid stands for the level. The secret level's icon gets the "secret"
		// material and the rest get "blank", and each icon has a MapIconLook that compares against
		// the map's star textures.
		GameObject level = Solid(scene, position, new Vector3(3, 3, 1), null, true).gameObject;
		level.AddComponent<MapScreenLevel>().m_Icon = Shape("icon", level.transform, scene == SecretLevel ? "secret" : "blank").transform;
		MapIconLook look = level.AddComponent<MapIconLook>();
		look.m_Map = map;
		look.m_Text = Label3D("look", "", level.transform).GetComponent<TextMesh>();
		return level;
	}

	// The map's art is blank: this tells in words what a level icon shows while it is on screen: its picture
	// (the material's name), its stars (* won, o failed, - not played yet) and a treasure when one lies there.
	class MapIconLook : MonoBehaviour
	{
		public MapScreen m_Map;
		public TextMesh m_Text;

		void LateUpdate()
		{
			// Hides the label once the icon's centre leaves the top or bottom of the view; left
			// and right are not checked.
			Vector3 v = Camera.main.WorldToViewportPoint(transform.position);
			m_Text.renderer.enabled = v.y >= 0 && v.y <= 1;
			// The text starts with the level object's name and its icon material's name. The "
			// (Instance)" suffix Unity adds to copies made through Renderer.material is stripped,
			// so "locked (Instance)" prints as "locked".
			string text = name + ": " + GetComponent<MapScreenLevel>().m_Icon.renderer.sharedMaterial.name.Replace(" (Instance)", "");
			foreach (Transform child in transform)
			{
				// Any child whose name contains "Stars" counts, including instances of the 3Stars
				// and 6Stars prefabs. Each of its children adds one symbol by comparing its
				// texture by reference with the success and fail textures; anything else prints
				// "-".
				if (child.name.Contains("Stars"))
				{
					text += ", stars ";
					foreach (Transform star in child)
					{
						Texture t = star.renderer.sharedMaterial.mainTexture;
						text += t == m_Map.m_StarSuccessTexture ? "*" : t == m_Map.m_StarFailTexture ? "o" : "-";
					}
				}
				// Matches children named from Treasure1 or Treasure2.
				if (child.name.StartsWith("Treasure"))
					text += ", treasure";
			}
			m_Text.text = text;
		}
	}

	static void BuildMap()
	{
		// With an orthographic size of 12, the view is 24 world units tall, centred on the
		// camera's x and y.
		Camera cam = MainCamera(new Vector3(0, 0, -20), Quaternion.identity);
		cam.orthographic = true;
		cam.orthographicSize = 12;
		AudioManager();

		GameObject go = Make("MapScreen");
		go.AddComponent<AudioSource>();
		MapScreen map = go.AddComponent<MapScreen>();
		// The map takes its global settings from MenuSettingsPrefab below, not from the level
		// settings.
		map.m_GameLogicGlobalSettings = MenuSettingsPrefab();
		map.m_MapPlaneTransform = Shape("MapPlane").transform;
		map.m_MapFrameRenderer = Shape("MapFrame").GetComponent<Renderer>();
		map.m_PreLevelUIPrefab = PreLevelUIPrefab("PreLevelUI");
		map.m_PreLevelRevertedUIPrefab = PreLevelUIPrefab("PreLevelRevertedUI");
		map.m_PreLevelUILocalPos = new Vector3(0, 3, -1);
		map.m_CityIconComingFromLeft = Mat("city_1_left");
		map.m_CityIconComingFromRight = Mat("city_1_right");
		map.m_CapitalIconComingFromLeft = Mat("capital_left");
		map.m_CapitalIconComingFromRight = Mat("capital_right");
		map.m_LockedLevelMaterial = Mat("locked");
		map.m_LockedCityLevelMaterial = Mat("locked_city");
		map.m_LockedSecretLevelMaterial = Mat("locked_secret");
		map.m_3StarsPrefab = StarsPrefab(3);
		map.m_6StarsPrefab = StarsPrefab(6);
		map.m_StarGameObjectOffset = new Vector3(0, -2, 0);
		map.m_StarSuccessTexture = Blank();
		map.m_StarFailTexture = Blank();
		map.m_StarNotPlayedYetTexture = Blank();
		GameObject lockStar = Prefab("LockStar");
		Label3D("count", "", lockStar.transform);
		map.m_CityLevelLockStar = lockStar;
		map.m_CityLevelLockStarOffset = new Vector3(0, -2, 0);
		GameObject desc = Prefab("LevelDesc");
		desc.AddComponent<MeshRenderer>();
		desc.AddComponent<TextMesh>();
		map.m_LevelDescTextPrefab = desc;
		map.m_LevelDescOffset = new Vector3(0, -3, 0);
		// Treasure2 is made under Treasure1's parent, so both treasure prefabs are children of the
		// one "Treasures" prefab.
		map.m_Treasure1Prefab = Shape("Treasure1", Prefab("Treasures").transform);
		map.m_Treasure2Prefab = Shape("Treasure2", map.m_Treasure1Prefab.transform.parent);
		map.m_FacebookProfilePrefab = Prefab("FacebookProfile");
		map.m_FacebookProfilePrefab.AddComponent<MapScreenFacebookProfile>();
		map.FacebookProfileOffset = new Vector3(2, 2, 0);
		map.m_DotPrefab = Prefab("Dot");
		map.m_DotGhostPrefab = Prefab("DotGhost");
		map.m_DotParentTransform = Make("Dots").transform;
		map.m_LoadingPopupPrefab = LoadingPopupPrefab();
		map.m_BackButtonGuiDelegate = Touchable("Back", 0.08f, 0.92f);
		// The back button's texture is read from the delegate's own object, the button that
		// Touchable built.
		map.m_BackButtonGuiTexture = map.m_BackButtonGuiDelegate.guiTexture;

		PopupMapScreenLockedLevelMsg locked = Prefab<PopupMapScreenLockedLevelMsg>("PopupLockedLevelMsg");
		locked.m_Text = Text("Message", "You need {0} stars to play level {1}", 0.5f, 0.5f, locked.transform);
		map.m_PopupMapScreenLockedLevelMsgPrefab = locked;
		PopupUnlockCapitolLevel unlock = Prefab<PopupUnlockCapitolLevel>("PopupUnlockCapital");
		unlock.m_Text = Text("Message", "Unlock this capital now instead of collecting {0} stars?", 0.5f, 0.6f, unlock.transform);
		unlock.m_YesDelegate = Touchable("Yes", 0.4f, 0.4f, unlock.transform);
		unlock.m_NoDelegate = Touchable("No", 0.6f, 0.4f, unlock.transform);
		unlock.m_YesIcon = unlock.m_YesDelegate.guiTexture;
		unlock.m_NoIcon = unlock.m_NoDelegate.guiTexture;
		map.m_PopupUnlockCapitolLevel = unlock;

		// The levels climb the map from left to right; the secret level hangs off the second one.
		map.m_Levels = new List<MapScreen.LevelDetails>();
		// Level index 0 sits at (-6, 0), index 1 at (0, 8) and index 2 at (6, 16). Each is
		// labelled with its one-based number: "1", "2", "3".
		for (int i = 0; i < Levels.Length; i++)
		{
			MapScreen.LevelDetails ld = new MapScreen.LevelDetails(Levels[i], (i + 1).ToString());
			ld.m_TransformOnMap = MapLevel(Levels[i], new Vector3(-6 + 6 * i, 8 * i, 0), map).transform;
			map.m_Levels.Add(ld);
		}
		// These fixed indices need at least three entries in Levels, or the list indexer throws
		// ArgumentOutOfRangeException. Index 1 holds the secret tunnel; index 2 needs four stars
		// and has m_UnlockIapKey set.
		map.m_Levels[1].m_ContainSecretTunnel = true;
		map.m_Levels[1].m_SecretLevelName = SecretLevel;
		map.m_Levels[2].m_StarCountNeeded = 4;
		map.m_Levels[2].m_UnlockIapKey = "capital_1_unlock";
		// The secret level is labelled "S" and sits at (6, 4), beside level index 1 at (0, 8). Its
		// parent on the map is that level's transform, and it lives in m_SecretLevels rather than
		// m_Levels.
		MapScreen.LevelDetails secret = new MapScreen.LevelDetails(SecretLevel, "S");
		secret.m_TransformOnMap = MapLevel(SecretLevel, new Vector3(6, 4, 0), map).transform;
		secret.m_ParentLevelTransformOnMap = map.m_Levels[1].m_TransformOnMap;
		map.m_SecretLevels = new List<MapScreen.LevelDetails> { secret };
	}

	// The global settings that the menus read: music, the button sound and the loading tips.
	static GameLogicGlobalSettings MenuSettingsPrefab()
	{
		GameLogicGlobalSettings s = Prefab<GameLogicGlobalSettings>("MenuSettings");
		// The menus get one 60-second music track, a 0.2-second button sound and a single loading
		// tip.
		s.m_MusicList = new List<AudioClip> { Clip("map_music", 60) };
		s.m_DefaultUIButtonSound = Clip("button", 0.2f);
		s.m_LoadingTipPrefabs = new List<LoadingTip> { LoadingTipPrefab("Tip: swipe ahead of the train to lay track.") };
		// The leaderboard's pictures: the player's own and three stand-ins beside the gold, silver and bronze scores.
		s.m_DefaultPlayerFBPic = Blank();
		s.m_DefaultFBProfilePics = new List<Texture2D> { Blank(), Blank(), Blank() };
		return s;
	}
}
