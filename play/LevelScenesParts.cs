/*
 * Builds the parts a level is assembled from. These are grid cells under s_LevelRoot spaced ten
 * units apart, and track pieces whose paths are five waypoints along a straight or a quarter
 * circle. Tagged sphere triggers carry a game component for pickups, passengers, stations and
 * switches, and there are prefabs for the trains, workers, power-ups, treasure and global
 * settings. Finished templates pass through Done, which hands their object to
 * EngineHost.MakePrefab, while pieces laid into the level stay live objects. TrackArt has to run
 * before any MakeTrack or TrainPrefab call, since those copy the statics it fills, and Cell needs
 * s_LevelRoot, which BuildLevel sets before calling a layout. The station's gate and chimney
 * effects are wired from generic event components through ggEventListHolder lists.
 */
using System.Collections.Generic;
using UnityEngine;

// The pieces the levels are made of: terrain cells, track pieces, pickups, passengers, stations; the train, carriage,
// worker, power-up and treasure prefabs and the global settings the level scripts read.
public static partial class Scenes
{
	// Marks a finished tree as a prefab (children added after MakePrefab would stay live objects).
	static T Done<T>(T c) where T : Component
	{
		// Returns its argument, so a call can wrap a builder inline, as the track set list does.
		EngineHost.MakePrefab(c.gameObject);
		return c;
	}

	static GameObject Done(GameObject go)
	{
		EngineHost.MakePrefab(go);
		return go;
	}

	// Make keeps the new object's world position when parenting it; level objects sit at their parent's origin.
	static GameObject Zero(GameObject go)
	{
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		return go;
	}

	/// <summary>
	/// Unity throws when a tag the project does not define is set, so each tag passed here
	/// ("Passenger", "Coin", "BridgeActivator" and the rest) must exist. The sphere is a trigger,
	/// not a solid collider.
	/// </summary>
	static GameObject TriggerObject(string name, string tag, float radius, Transform parent, Vector3 local)
	{
		GameObject go = Make(name, parent);
		go.tag = tag;
		go.transform.localPosition = local;
		SphereCollider c = go.AddComponent<SphereCollider>();
		c.isTrigger = true;
		c.radius = radius;
		return go;
	}

	static T Trigger<T>(string name, string tag, float radius, Transform parent, Vector3 local) where T : Component
	{
		return TriggerObject(name, tag, radius, parent, local).AddComponent<T>();
	}

	/// <summary>
	/// Unity reports trigger contacts only when at least one object of the pair has a Rigidbody.
	/// That is why the cars, the vacuum and the end-of-track collider carry a kinematic one, while
	/// the cell triggers do not. Being kinematic, the body follows its transform and ignores
	/// forces.
	/// </summary>
	static void Kinematic(GameObject go, float radius)
	{
		SphereCollider c = go.AddComponent<SphereCollider>();
		c.isTrigger = true;
		c.radius = radius;
		Rigidbody r = go.AddComponent<Rigidbody>();
		r.isKinematic = true;
		r.useGravity = false;
	}

	// ---- the grid ----

	// Cell (x, y) of the level: column x, row y (rows run up the track). Plain cells are built on at once.
	static TerrainPiece Cell(int x, int y, TerrainPiece.TerrainType type = TerrainPiece.TerrainType.Default)
	{
		// Ten units per cell: Cell(1, 4) sits at (10, 0, 40) under the level root, and Cell(-1, 3)
		// sits at (-10, 0, 30) with the name "terrain_-1_3".
		GameObject go = Make("terrain_" + x + "_" + y, s_LevelRoot);
		go.transform.localPosition = new Vector3(x * 10, 0, y * 10);
		TerrainPiece tp = go.AddComponent<TerrainPiece>();
		tp.m_TerrainType = type;
		tp.m_BuildForceFactor = 0;
		return tp;
	}

	// Terrain a specialist has to clear first (forest), giving wood.
	static TerrainPiece SpecialCell(int x, int y, TerrainPiece.TerrainType type)
	{
		TerrainPiece tp = Cell(x, y, type);
		// These cells get a build force factor of 1, against 0 on plain cells, need a prebuild
		// before track, and carry a wood bonus of 5.
		tp.m_BuildForceFactor = 1;
		tp.m_TrackRequiresPrebuild = true;
		tp.m_WoodBonus = 5;
		return tp;
	}

	static TerrainPiece StationCell(int x, int y)
	{
		TerrainPiece tp = Cell(x, y);
		// Marks the cell as a WinGame piece; the layout adds the station's own track and triggers.
		tp.m_Type = TerrainPiece.Type.WinGame;
		return tp;
	}

	// ---- track ----

	static readonly Vector3 s_Bottom = new Vector3(0, 0, -5), s_Top = new Vector3(0, 0, 5), s_Left = new Vector3(-5, 0, 0), s_Right = new Vector3(5, 0, 0);
	/// <summary>
	/// TrackArt fills these, and each track piece and train copies them; a track or train built
	/// before TrackArt runs would get null.
	/// </summary>
	static TrackUI s_TrackUI;
	static TrackArrowUI s_ArrowUI, s_InvArrowUI;
	static GameObject s_BuildDust;

	static TrackArrowUI ArrowPrefab(string name)
	{
		GameObject go = Make(name);
		TrackArrowUI a = go.AddComponent<TrackArrowUI>();
		Shape("arrow", go.transform);
		return Done(a);
	}

	static void TrackArt()
	{
		// The dust prefab removes itself one second after it appears, through ggComponentSuicide.
		// It also serves as the trains' coin effect.
		s_TrackUI = Done(Make("TrackUI").AddComponent<TrackUI>());
		s_ArrowUI = ArrowPrefab("TrackArrow");
		s_InvArrowUI = ArrowPrefab("TrackInvArrow");
		s_BuildDust = Make("BuildDust");
		s_BuildDust.AddComponent<ggComponentSuicide>().m_Params = new float[] { 1 };
		Done(s_BuildDust);
	}

	// A track piece from the tile edge 'start' to the tile edge 'end' (a straight line or a quarter circle), travelled
	// forwards it leaves towards 'to', backwards towards 'from'. 'tail' lengthens the path backwards (the start track,
	// so a long train fits on it).
	static TrackPiece MakeTrack(string name, Vector3 start, Vector3 end, TrackPiece.CurrentDirection to, TrackPiece.CurrentDirection from, Transform parent = null, float tail = 0)
	{
		GameObject go = Make(name, parent);
		// The track is lifted 0.1 above the cell's surface.
		go.transform.localPosition = new Vector3(0, 0.1f, 0);
		TrackPiece tp = go.AddComponent<TrackPiece>();
		tp.m_ToDirection = to;
		tp.m_FromDirection = from;
		tp.m_TrackUI = s_TrackUI;
		tp.m_TrackArrowUI = s_ArrowUI;
		tp.m_TrackInvArrowUI = s_InvArrowUI;
		tp.m_OnBuildParticleEffectToPlay = s_BuildDust;
		tp.m_MaterialReplacementList = new List<TrackPiece.MaterialReplacement>();
		GameObject path = Zero(Make("path", go.transform));
		tp.m_PathList = path.AddComponent<PathList>();
		tp.m_PathList.m_TransformList = new List<Transform>();
		// m_Path is the same list object as the path list's transforms, so the waypoints added
		// below appear through both.
		tp.m_Path = tp.m_PathList.m_TransformList;
		// For a straight, the edge midpoints are opposite and sum to zero. For a turn, their sum
		// is the tile corner both edges touch, which is the arc's centre: bottom (0, 0, -5) plus
		// right (5, 0, 0) gives (5, 0, -5).
		Vector3 corner = start + end;
		// Five waypoints, at k = 0, 0.25, 0.5, 0.75 and 1.
		for (int i = 0; i <= 4; i++)
		{
			float k = i / 4f;
			Vector3 p, dir;
			if (corner == Vector3.zero)
			{
				p = Vector3.Lerp(start, end, k);
				dir = end - start;
			}
			else
			{
				// u and v are unit vectors from the centre towards the two edges, and 5 is the
				// radius. For Track_BR, u = (-1, 0, 0) and v = (0, 0, 1): a = 0 gives the bottom
				// edge heading up the rows, and a = π/2 gives the right edge heading right, since
				// the direction there is -u.
				float a = k * Mathf.PI / 2;
				Vector3 u = (start - corner) / 5, v = (end - corner) / 5;
				p = corner + 5 * (Mathf.Cos(a) * u + Mathf.Sin(a) * v);
				dir = -Mathf.Sin(a) * u + Mathf.Cos(a) * v;
			}
			// The tail adds one extra waypoint before the first, 'tail' units back along the
			// travel direction. The start track's first point (0, 0, -5) gets (0, 0, -15) ahead of
			// it, for six waypoints in all.
			if (i == 0 && tail > 0)
				Waypoint(tp, p - dir.normalized * tail, dir);
			Waypoint(tp, p, dir);
		}
		return tp;
	}

	static void Waypoint(TrackPiece tp, Vector3 local, Vector3 dir)
	{
		// Waypoints are named by the count so far, from p0 upwards, and parented under the path
		// object.
		Transform t = Make("p" + tp.m_PathList.m_TransformList.Count, tp.m_PathList.transform).transform;
		t.localPosition = local;
		// Each waypoint faces the travel direction, which is non-zero in both branches: 10 units
		// long on a straight, unit length on an arc.
		t.localRotation = Quaternion.LookRotation(dir, Vector3.up);
		tp.m_PathList.m_TransformList.Add(t);
	}

	// The pieces the player lays: straights and the four corners (each also travelled backwards).
	static TrackPieceSet TrackSetPrefab()
	{
		GameObject go = Make("TrackSet");
		TrackPieceSet set = go.AddComponent<TrackPieceSet>();
		// Each name gives the start edge, then the other end (B bottom, T top, L left, R right).
		// Each piece is made a prefab on its own, and the set is made one too.
		set.m_Set = new List<TrackPiece>
		{
			Done(MakeTrack("Track_V", s_Bottom, s_Top, TrackPiece.CurrentDirection.Up, TrackPiece.CurrentDirection.Down)),
			Done(MakeTrack("Track_H", s_Left, s_Right, TrackPiece.CurrentDirection.Right, TrackPiece.CurrentDirection.Left)),
			Done(MakeTrack("Track_BR", s_Bottom, s_Right, TrackPiece.CurrentDirection.Right, TrackPiece.CurrentDirection.Down)),
			Done(MakeTrack("Track_BL", s_Bottom, s_Left, TrackPiece.CurrentDirection.Left, TrackPiece.CurrentDirection.Down)),
			Done(MakeTrack("Track_TR", s_Top, s_Right, TrackPiece.CurrentDirection.Right, TrackPiece.CurrentDirection.Up)),
			Done(MakeTrack("Track_TL", s_Top, s_Left, TrackPiece.CurrentDirection.Left, TrackPiece.CurrentDirection.Up)),
		};
		return Done(set);
	}

	static TrackPiece StartTrack(TerrainPiece cell)
	{
		// A straight up the start cell with a 10-unit tail, so its path reaches back one cell
		// length behind row 0.
		return MakeTrack("start_track", s_Bottom, s_Top, TrackPiece.CurrentDirection.Up, TrackPiece.CurrentDirection.Down, cell.transform, 10);
	}

	// Laid in the level: the end station's track (on station cells), bridges.
	static TrackPiece UpTrack(TerrainPiece cell, string name = "station_track")
	{
		// Unlike the set's pieces, these stay live in the level, parented to their cell.
		return MakeTrack(name, s_Bottom, s_Top, TrackPiece.CurrentDirection.Up, TrackPiece.CurrentDirection.Down, cell.transform);
	}

	static TrackPiece RightTrack(TerrainPiece cell, string name = "station_track")
	{
		return MakeTrack(name, s_Left, s_Right, TrackPiece.CurrentDirection.Right, TrackPiece.CurrentDirection.Left, cell.transform);
	}

	// A bridge over water, up when a switch (or the swap power-up) closes it.
	static TrackPiece Bridge(TerrainPiece water)
	{
		// The water cell refuses track, and the bridge starts unconnectable. Its SwitchTarget is
		// what BridgeSwitch looks up, so a switched bridge has to come from here.
		water.m_CanHaveTrack = false;
		TrackPiece tp = UpTrack(water, "bridge");
		tp.m_TrackCanBeConnected = false;
		tp.gameObject.AddComponent<SwitchableBridgeTrack>();
		tp.gameObject.AddComponent<SwitchTarget>();
		return tp;
	}

	// ---- what stands on the cells ----

	static Passenger PassengerAt(TerrainPiece cell, float side)
	{
		// 'side' shifts the passenger across the row, so it stands beside the track; the layouts
		// pass 3 or -3. Its "Passenger" trigger has radius 3, and its animation lists start empty.
		GameObject root = Make("passenger", cell.transform);
		root.transform.localPosition = new Vector3(side, 0.5f, 0);
		TriggerObject("passenger_trigger", "Passenger", 3, root.transform, Vector3.zero);
		GameObject body = Zero(Make("passenger_body", root.transform));
		Passenger p = body.AddComponent<Passenger>();
		p.m_AnimationBatchPerStateList = new List<Passenger.AnimationBatchPerState>();
		p.m_WalkingTransformCycle = new List<TerrainPiece>();
		Zero(Shape("passenger_mesh", body.transform)).AddComponent<Animation>();
		return p;
	}

	// Where carriages drop their passengers, beside the station's track.
	static void PassengerSlot(TerrainPiece cell, Vector3 local)
	{
		// Radius 3, the same reach as a passenger's trigger.
		Trigger<PassengerSlotAtStation>("passenger_slot", "PassengerSlotAtStation", 3, cell.transform, local);
	}

	static void EndCheckpoint(TerrainPiece cell)
	{
		// A small trigger at the station cell's centre, on the track line.
		Trigger<CheckpointAtEndLevelStation>("end_station", "CheckpointEndLevel", 1.5f, cell.transform, new Vector3(0, 0.5f, 0));
	}

	static Collectable Pickup(TerrainPiece cell, string tag, Collectable.CollectableType type, int bonus, Vector3 local)
	{
		// The object is named by the lowercased tag ("Coin" gives "coin"), and the tag itself goes
		// on the trigger. m_Bonus is the amount, such as 10 coins or 5 wood in the layouts.
		Collectable c = Trigger<Collectable>(tag.ToLower(), tag, 1, cell.transform, local);
		c.m_CollectableType = type;
		c.m_Bonus = bonus;
		return c;
	}

	// The treasure hangs on a swing; a spy bird sits beside it.
	static void TreasureAndBird(TerrainPiece cell, Treasure treasure)
	{
		// The spot, swing and holder are stacked at the cell origin. The treasure hangs 2 units up
		// the row and points at the shared treasure prefab; the bird sits 2 units down.
		GameObject spot = Zero(Make("treasure_spot", cell.transform));
		GameObject swing = Zero(Make("swing", spot.transform));
		GameObject holder = Zero(Make("holder", swing.transform));
		Trigger<TreasureCollectable>("treasure", "TreasureCollectable", 1.5f, holder.transform, new Vector3(0, 0.5f, 2)).m_Treasure = treasure;
		GameObject bird = Zero(Make("bird", spot.transform));
		Trigger<BirdSpyCollectable>("spy_bird", "BirdSpy", 1.5f, bird.transform, new Vector3(0, 0.5f, -2));
	}

	static void BridgeSwitch(TerrainPiece cell, TrackPiece bridge)
	{
		// The switch sits 2 units up the row. Its target list holds the bridge's SwitchTarget,
		// which GetComponent finds only on a bridge made by Bridge.
		CollectableSwitchActivator s = Trigger<CollectableSwitchActivator>("bridge_switch", "BridgeActivator", 1, cell.transform, new Vector3(0, 0.5f, 2));
		s.m_SwitchTargetList = new List<SwitchTarget> { bridge.GetComponent<SwitchTarget>() };
	}

	static void SecretTunnel(TerrainPiece cell)
	{
		GameObject tunnel = Zero(Make("secret_tunnel", cell.transform));
		Trigger<SecretLevelFinderCollectable>("tunnel_entrance", "SecretLevelFound", 1.5f, tunnel.transform, new Vector3(0, 0.5f, 0));
	}

	static LetterCollectable Letter(TerrainPiece cell)
	{
		// The letter label starts blank; Secret01 keeps the returned letters in row order, one per
		// cell.
		LetterCollectable l = Trigger<LetterCollectable>("puzzle_letter", "PuzzleLetter", 1.5f, cell.transform, new Vector3(0, 0.5f, 0));
		Zero(Label3D("letter", "", l.transform));
		return l;
	}

	static Tutorial TutorialObject(string name, string text, bool requireOK, bool prefab = false)
	{
		// Tutorials stay live scene objects unless 'prefab' is set. The text sits at 0.7 of the
		// screen height, under the tutorial object.
		Tutorial t = Make(name).AddComponent<Tutorial>();
		t.m_RequireOKButtonToBeTouched = requireOK;
		Text(name + "Text", text, 0.5f, 0.7f, t.transform);
		return prefab ? Done(t) : t;
	}

	// ---- trains, carriages, workers ----

	static ggEventListHolder Events(GameObject on)
	{
		// Each holder starts with an empty event list that the callers fill.
		ggEventListHolder e = on.AddComponent<ggEventListHolder>();
		e.m_EventList = new List<ggEventBase>();
		return e;
	}

	// The car body: a kinematic trigger sphere, a pivot (with the animation the train stops) and a passenger seat.
	static T Car<T>(string name, float length) where T : Carriage
	{
		// The body's trigger has radius 1, and m_SphereCollider points at it. The "pivot" shape
		// carries the Animation, and TrainPrefab later looks that pivot up by name.
		GameObject go = Make(name);
		Kinematic(go, 1);
		T c = go.AddComponent<T>();
		c.m_CarriageLength = length;
		c.m_SphereCollider = go.GetComponent<SphereCollider>();
		Shape("pivot", go.transform).AddComponent<Animation>();
		c.m_PassengerTransforms = new List<Transform> { Make("seat", go.transform).transform };
		return c;
	}

	static Carriage CarriagePrefab()
	{
		// Carriages are 1.5 long, against 2 for a train's own body.
		return Done(Car<Carriage>("Carriage", 1.5f));
	}

	static T Power<T>(string name) where T : TrainUpgrade
	{
		// Every power goes through here with a duration of 5, a cost of 5 coins and two uses;
		// BoostWorkers also sets its multipliers.
		T u = Make(name).AddComponent<T>();
		u.m_Duration = 5;
		u.m_CoinCost = 5;
		u.m_UsageCount = 2;
		return u;
	}

	static TrainUpgradeCoinVacuum VacuumPrefab()
	{
		TrainUpgradeCoinVacuum v = Power<TrainUpgradeCoinVacuum>("CoinVacuum");
		// A trigger of radius 8, wide against the car body's 1.
		Kinematic(v.gameObject, 8);
		return Done(v);
	}

	/// <summary>
	/// Powers arrive unfinished and are each passed through Done in the loop below.
	/// </summary>
	static Train TrainPrefab(string name, Train.TrainType type, string title, Carriage carriage, bool packs, params TrainUpgrade[] powers)
	{
		Train t = Car<Train>(name, 2);
		t.gameObject.AddComponent<AudioSource>();
		t.m_TrainType = type;
		t.m_CarriagePrefabToUse = carriage;
		t.m_CarriageCount = 3;
		t.m_MaximumSpeed = 4;
		t.m_MinimumSpeedWhenSlowingDown = 1;
		t.m_SlowDownDistanceThreshold = 5;
		// The title is the same in both languages. The description puts the word "train" after the
		// name in English and before it in French.
		t.m_Title = Loc(t.gameObject, title, title);
		t.m_Description = Loc(t.gameObject, title + " train", "Train " + title);
		t.m_UITexture = Blank();
		t.m_PowerupIcon = Blank();
		t.m_Abilities = new List<TrainUpgrade>();
		t.m_Powers = new List<TrainUpgrade>();
		foreach (TrainUpgrade p in powers)
			t.m_Powers.Add(Done(p));
		t.m_ResourcePurchaseOption = new List<Train.ResourcePurchaseOption>();
		// When 'packs' is set, there are two coin packs: 3 resources for 100 coins or 10 for 250.
		if (packs)
		{
			t.m_ResourcePurchaseOption.Add(new Train.ResourcePurchaseOption { m_HowManyResources = 3, m_HowManyCoins = 100 });
			t.m_ResourcePurchaseOption.Add(new Train.ResourcePurchaseOption { m_HowManyResources = 10, m_HowManyCoins = 250 });
		}
		t.m_OnStartEventList = Events(t.gameObject);
		t.m_OnAboutToCrashEventList = Events(t.gameObject);
		t.m_OnCrashEventList = Events(t.gameObject);
		t.m_CoinCollectPartEffectPrefab = s_BuildDust;
		// Ahead of the train: the crash test looks for the end of the track behind it.
		Make("end_of_train_transform", t.transform.FindChild("pivot")).transform.localPosition = new Vector3(0, 0, 1);
		return Done(t);
	}

	static Worker WorkerPrefab(string name, Worker.WorkerType type, TerrainPiece.TerrainType canBuild, string title, bool packs)
	{
		// Speed 15 and build force 60, against a default build force of 100; the pack prices match
		// the trains'.
		GameObject go = Make(name);
		Worker w = go.AddComponent<Worker>();
		Shape("pivot", go.transform);
		w.m_WorkerType = type;
		w.m_CanBuild = canBuild;
		w.m_Speed = 15;
		w.m_BuildForce = 60;
		w.m_DefaultBuildForce = 100;
		w.m_Title = Loc(go, title, title);
		w.m_Description = Loc(go, title + " of the track crew", title);
		w.m_UITexture = Blank();
		w.m_EventListToPlayWhenBuilding = Events(go);
		w.m_ResourcePurchaseOption = new List<Worker.ResourcePurchaseOption>();
		if (packs)
		{
			w.m_ResourcePurchaseOption.Add(new Worker.ResourcePurchaseOption { m_HowManyResources = 3, m_HowManyCoins = 100 });
			w.m_ResourcePurchaseOption.Add(new Worker.ResourcePurchaseOption { m_HowManyResources = 10, m_HowManyCoins = 250 });
		}
		return Done(w);
	}

	static Treasure TreasurePrefab(string name, Treasure.eType type, int quantity, string message)
	{
		GameObject go = Make(name);
		Treasure t = go.AddComponent<Treasure>();
		t.m_Type = type;
		t.m_Quantity = quantity;
		t.m_Icon = Blank();
		t.m_CongratulationsMsg = Loc(go, message, message);
		return Done(t);
	}

	static SuggestedChoice Suggestion(SuggestedChoice.eType type, GameObject prefab)
	{
		// Named from the prefab, such as "Suggest_Lumberjack", with a blank texture for both the
		// unlocked and the locked state.
		SuggestedChoice c = Make("Suggest_" + prefab.name).AddComponent<SuggestedChoice>();
		c.m_Type = type;
		c.m_Prefab = prefab;
		c.m_Texture = Blank();
		c.m_LockedTexture = Blank();
		return Done(c);
	}

	// The trains and workers of the levels: free ones are unlocked, those sold in packs wait to be unlocked.
	class Fleet
	{
		public Worker Layman, Lumberjack;
		public Train Steam, Vacuum, Radio, Money;
		public GameObject CoinVacuum;
	}

	static Fleet FleetPrefabs()
	{
		// One carriage prefab serves all four trains. The vacuum power the vacuum train carries is
		// the same object exposed as CoinVacuum. The Lumberjack and the Money train are the only
		// ones sold in packs.
		Fleet f = new Fleet();
		f.Layman = WorkerPrefab("Layman", Worker.WorkerType.Layman, TerrainPiece.TerrainType.Default, "Worker", false);
		f.Lumberjack = WorkerPrefab("Lumberjack", Worker.WorkerType.Lumberjack, TerrainPiece.TerrainType.Forest, "Lumberjack", true);
		Carriage carriage = CarriagePrefab();
		TrainUpgradeCoinVacuum vacuum = VacuumPrefab();
		f.CoinVacuum = vacuum.gameObject;
		// BoostWorkers sets both multipliers to 2 and goes to the steam train.
		TrainUpgradeBoostWorker boost = Power<TrainUpgradeBoostWorker>("BoostWorkers");
		boost.m_SpeedMultiplier = 2;
		boost.m_BuildForceMultiplier = 2;
		f.Steam = TrainPrefab("SteamTrain", Train.TrainType.Default, "Steam", carriage, false,
			Power<TrainUpgradeCoinDoubler>("CoinDoubler"), Power<TrainUpgradeCoinPerPassengerDoubler>("PassengerCoinDoubler"), boost);
		f.Vacuum = TrainPrefab("VacuumTrain", Train.TrainType.Vacuum, "Vacuum", carriage, false,
			vacuum, Power<TrainUpgradeAttractPassenger>("AttractPassengers"), Power<TrainUpgradeDisplayInvalidTrackInRed>("InvalidTrackInRed"));
		f.Radio = TrainPrefab("RadioTrain", Train.TrainType.Radio, "Radio", carriage, false,
			Power<TrainUpgradePauseTrain>("PauseTrain"), Power<TrainUpgradeSwapBridgesAndRotTracks>("SwapBridges"));
		f.Money = TrainPrefab("MoneyTrain", Train.TrainType.Money, "Money", carriage, true, Power<TrainUpgradeCoinDoubler>("MoneyCoinDoubler"));
		return f;
	}

	// ---- settings ----

	static GameObject EndOfTrackMarkerPrefab(string name)
	{
		GameObject go = Make(name);
		// The worker spot sits 3 units behind the marker along its local z.
		Transform spot = Make("worker_spot", go.transform).transform;
		spot.localPosition = new Vector3(0, 0, -3);
		go.AddComponent<EndOfTrackPrefab>().m_MoveWorkerToTransform = spot;
		return Done(go);
	}

	static GameLogicGlobalSettings LevelSettingsPrefab(Fleet f)
	{
		GameObject go = Make("GlobalSettings");
		GameLogicGlobalSettings s = go.AddComponent<GameLogicGlobalSettings>();
		s.m_ValidTrackWhiteTexture = Blank();
		s.m_InvalidTrackRedTexture = Blank();
		// An extra carriage costs 100 coins. Each coin and rewind pack pairs a count with a price
		// and a store product ID equal to its description.
		s.m_ExtraCarriageCoinsCost = 100;
		s.m_CoinsGCList = new List<GameLogicGlobalSettings.CoinsGenContent>
		{
			new GameLogicGlobalSettings.CoinsGenContent { m_Desc = "coins_500", m_HowManyCoins = 500, m_HowMuchRealMoney = 0.99f, m_ITunesProductId = "coins_500" },
			new GameLogicGlobalSettings.CoinsGenContent { m_Desc = "coins_2000", m_HowManyCoins = 2000, m_HowMuchRealMoney = 2.99f, m_ITunesProductId = "coins_2000" },
		};
		s.m_RewindsGCList = new List<GameLogicGlobalSettings.RewindsGenContent>
		{
			new GameLogicGlobalSettings.RewindsGenContent { m_Desc = "rewinds_10", m_HowManyRewinds = 10, m_HowMuchRealMoney = 0.99f, m_ITunesProductId = "rewinds_10" },
			new GameLogicGlobalSettings.RewindsGenContent { m_Desc = "rewinds_50", m_HowManyRewinds = 50, m_HowMuchRealMoney = 2.99f, m_ITunesProductId = "rewinds_50" },
		};
		// The level settings list one special passenger, whose reward is a 200-coin treasure
		// prefab.
		s.m_SpecialPassengerDetailsList = new List<GameLogicGlobalSettings.SpecialPassengerDetails>
		{
			new GameLogicGlobalSettings.SpecialPassengerDetails { m_Desc = "The mayor", m_MaterialOverride = Mat("mayor"), m_GuiTexture = Blank(),
				m_Reward = TreasurePrefab("MayorReward", Treasure.eType.COIN_PACK, 200, "The mayor gives you {0} coins!") },
		};
		s.m_AdditionnalPassengerMaterials = new List<Material> { Mat("passenger") };
		s.m_AdditionnalPassengerTextures = new List<Texture2D> { Blank() };
		s.m_MusicList = new List<AudioClip> { Clip("level_music", 90) };
		LoadingTip tip = LoadingTipPrefab("Tip: build ahead of the train, it never waits.");
		// The level's single loading tip is made a prefab before it is listed.
		s.m_LoadingTipPrefabs = new List<LoadingTip> { Done(tip) };
		s.m_DefaultPlayerFBPic = Blank();
		s.m_DefaultFBProfilePics = new List<Texture2D> { Blank(), Blank(), Blank() };
		// One marker per direction, each with its own worker spot.
		s.m_EndOfTrackPrefabUp = EndOfTrackMarkerPrefab("EndOfTrackUp");
		s.m_EndOfTrackPrefabDown = EndOfTrackMarkerPrefab("EndOfTrackDown");
		s.m_EndOfTrackPrefabLeft = EndOfTrackMarkerPrefab("EndOfTrackLeft");
		s.m_EndOfTrackPrefabRight = EndOfTrackMarkerPrefab("EndOfTrackRight");
		// The first of each list is what a level starts with when nothing is chosen.
		s.m_WorkerDescList = new List<GameLogicGlobalSettings.WorkerDesc>
		{
			new GameLogicGlobalSettings.WorkerDesc { m_WorkerPrefab = f.Layman },
			new GameLogicGlobalSettings.WorkerDesc { m_WorkerPrefab = f.Lumberjack },
		};
		s.m_TrainDescList = new List<GameLogicGlobalSettings.TrainDesc>();
		// Trains are listed in the order Steam, Vacuum, Radio, Money, so Steam is the default by
		// the rule above.
		foreach (Train t in new[] { f.Steam, f.Vacuum, f.Radio, f.Money })
			s.m_TrainDescList.Add(new GameLogicGlobalSettings.TrainDesc { m_TrainPrefab = t });
		return Done(s);
	}

	static GameObject EndOfTrackColliderPrefab()
	{
		// A kinematic trigger of radius 2 carrying EndOfTrackCollider; BuildLevel hands it to the
		// Track component.
		GameObject go = Make("EndOfTrackCollider");
		Kinematic(go, 2);
		go.AddComponent<EndOfTrackCollider>();
		return Done(go);
	}

	// ---- scene scripting ----

	// On the station's track (only the train passes there): as it comes in, the gate rises, a bell rings, a sign hops up
	// for two seconds.
	static void StationGate(TerrainPiece station)
	{
		// The gate and the sign sit at the station's origin. The sign starts inactive, and its
		// jumper is set to hop once, to one unit up.
		GameObject gate = Zero(Shape("station_gate", station.transform));
		GameObject sign = Zero(Label3D("station_sign", "Welcome to the station!", station.transform));
		TransformJumper hop = sign.AddComponent<TransformJumper>();
		hop.m_LocalPos = new Vector3(0, 1, 0);
		hop.m_Repeat = false;
		sign.SetActive(false);
		// The trigger is untagged, with radius 1, at the cell centre on the line. Its holder lists
		// the lift (3 units up over one second), the bell, the show, and the hide with a 2-second
		// delay; ggActionTriggerEnter fires that list.
		GameObject trigger = TriggerObject("gate_trigger", "Untagged", 1, station.transform, new Vector3(0, 0.5f, 0));
		ggEventControlMoveGameObject lift = trigger.AddComponent<ggEventControlMoveGameObject>();
		lift.m_GameObjectToMove = gate;
		lift.m_UseOffset = true;
		lift.m_EndOffset = new Vector3(0, 3, 0);
		lift.m_Duration = 1;
		ggEventPlayAudio bell = trigger.AddComponent<ggEventPlayAudio>();
		bell.AudioClip = Clip("gate_bell", 1);
		ggEventActivateGameObject show = trigger.AddComponent<ggEventActivateGameObject>();
		show.GameObject = sign;
		ggEventInactivateGameObject hide = trigger.AddComponent<ggEventInactivateGameObject>();
		hide.GameObject = sign;
		hide.m_Delay = 2;
		ggEventListHolder events = Events(trigger);
		events.m_EventList.AddRange(new ggEventBase[] { lift, bell, show, hide });
		trigger.AddComponent<ggActionTriggerEnter>().m_EventListHolder = events;
	}

	// The station's chimney puffs smoke every two seconds; each puff grows, fades and goes.
	static void Chimney(TerrainPiece station)
	{
		// The puff has no parent and is made a prefab. Its scaling runs 2 seconds, and its fade
		// goes from 0 to 0.8 in half a second and holds half a second, with m_AutoSuicide set.
		GameObject puff = Shape("smoke_puff");
		puff.AddComponent<TransformScaler>().m_Duration = 2;
		ggFadeMaterial fade = puff.AddComponent<ggFadeMaterial>();
		fade.m_FromValue = 0;
		fade.m_ToValue = 0.8f;
		fade.m_FadeInDuration = 0.5f;
		fade.m_StayDuration = 0.5f;
		fade.m_AutoSuicide = true;
		GameObject chimney = Make("chimney", station.transform);
		// The chimney is placed at (3, 3, 3) on the station cell. ggActionRepeat plays the spawn
		// list with a 2-second pause, each time instantiating a puff at the chimney's transform.
		chimney.transform.localPosition = new Vector3(3, 3, 3);
		ggEventSpawnGameObjectAt spawn = chimney.AddComponent<ggEventSpawnGameObjectAt>();
		spawn.PrefabToInstantiate = Done(puff);
		spawn.Transform = chimney.transform;
		ggEventListHolder events = Events(chimney);
		events.m_EventList.Add(spawn);
		ggActionRepeat repeat = chimney.AddComponent<ggActionRepeat>();
		repeat.m_PauseDuration = 2;
		repeat.m_EventListHolder = events;
	}
}
