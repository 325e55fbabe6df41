using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Played from a level's start through the play host: power-ups, tutorials, the levels' scene scripting and the camera.
public class LevelExtrasTests : PlayTests
{
	static T Find<T>() where T : Object
	{
		return (T)Object.FindObjectOfType(typeof(T));
	}

	static int Coins { get { return Find<Score>().GetCurrentCoinAmount(); } }

	// Past the intro tutorial and the chooser's pages; the vacuum train is picked from all options.
	static PlayHost Level01(bool vacuumTrain = false)
	{
		PlayHost host = Begin("Level01");
		ToChooser(host);
		if (vacuumTrain)
		{
			host.Tap("AllOptions");
			host.Wait(1);
			host.Swipe("right");
			host.Wait(1);
		}
		host.Tap("PlayButton");
		return host;
	}

	// Level01's swipes to the station; then the train runs there.
	static void PlayLevel01(PlayHost host)
	{
		foreach (string d in new[] { "up", "up", "up", "right" })
		{
			host.Swipe(d);
			host.Wait(1);
		}
	}

	// The angle about the level's axis (the rows lie on a cylinder about x) of a point seen from the axis.
	static float Angle(Vector3 p)
	{
		return Mathf.Atan2(p.z, p.y) * Mathf.Rad2Deg;
	}

	[Fact]
	public void PowerUpsArePaidInCoinsActWhileTheyLastAndAreUndoneAfter()
	{
		// The steam train's powers: coin doubler, per-passenger doubler, worker boost; 15 coins, two uses, 5 seconds.
		PlayHost host = Level01();
		GameLogic gl = Find<GameLogic>();
		Worker worker = Find<Worker>();
		float speed = worker.m_Speed;
		host.Tap("PowerUpIcon");
		Assert.Equal(0, Coins);
		Assert.Equal(1, gl.CoinCollectedMultiplier);

		gl.CollectCoin(20);
		host.Tap("PowerUpIcon");
		Assert.Equal(5, Coins);
		gl.CollectCoin(10);
		Assert.Equal(25, Coins);
		Assert.Equal(2, gl.CoinCollectedPerPassengerMultiplier);
		Assert.Equal(speed * 2, worker.m_Speed);
		Assert.DoesNotContain("PowerUpIcon", host.Look());

		host.Wait(5);
		gl.CollectCoin(10);
		Assert.Equal(35, Coins);
		Assert.Equal(1, gl.CoinCollectedPerPassengerMultiplier);
		Assert.Equal(speed, worker.m_Speed);
		Assert.Contains("PowerUpIcon", host.Look());

		// The second and last use: the icon stays away for the rest of the level.
		host.Tap("PowerUpIcon");
		Assert.Equal(20, Coins);
		host.Wait(5.5f);
		Assert.Equal(1, gl.CoinCollectedMultiplier);
		Assert.DoesNotContain("PowerUpIcon", host.Look());

		// The worker energy boost (no power-up icon hands it a team any more) boosts the crew while it lives.
		WorkerUpgradeEnergyBoost boost = new GameObject("EnergyBoost").AddComponent<WorkerUpgradeEnergyBoost>();
		boost.SetWorkerTeam(Find<WorkerTeam>());
		host.Wait(0.1f);
		Assert.Equal(speed * 2, worker.m_Speed);
		Object.Destroy(boost.gameObject);
		host.Wait(0.1f);
		Assert.Equal(speed, worker.m_Speed);

		// Powers that report no duration: the icon is back at once for the second use.
		host = Level01();
		Find<Train>().m_Powers.ForEach(p => p.m_Duration = 0);
		Find<GameLogic>().CollectCoin(15);
		host.Tap("PowerUpIcon");
		Assert.Equal(0, Coins);
		Assert.Contains("PowerUpIcon", host.Look());
	}

	[Fact]
	public void PowersWithTheirOwnLogicPullCoinsWidenPassengersPauseTheTrainAndSwapBridges()
	{
		// The vacuum train: its vacuum pulls the coin ahead to the train, passengers are reached from three times as far,
		// invalid track shows in red; the vacuum, the wider reach and the red go when the power ends.
		PlayHost host = Level01(true);
		GameLogic gl = Find<GameLogic>();
		Passenger passenger = Find<Passenger>();
		float radius = passenger.m_Collider.radius;
		gl.CollectCoin(15);
		host.Tap("PowerUpIcon");
		Assert.Equal(0, Coins);
		Assert.Equal(radius * 3, passenger.m_Collider.radius);
		Assert.True(gl.ShowInvalidTrackInRed);
		host.Wait(2);
		Assert.Equal(10, Coins);
		host.Wait(3.5f);
		Assert.Equal(radius, passenger.m_Collider.radius);
		Assert.Null(Find<TrainUpgradeCoinVacuum>());

		// The radio train (Level02): its power stops the train while it lasts and closes the bridge over the water.
		host = Begin("Level02");
		gl = Find<GameLogic>();
		host.Wait(1);
		host.Swipe("up");
		host.Wait(1);
		host.Swipe("up");
		host.Wait(2);
		host.Tap("ForestTutorialText");
		host.Swipe("up");
		for (int i = 0; i < 300 && !host.Look().Contains("PowerUpIcon"); i++)
			PlayHost.Frame();
		TrackPiece bridge = GameObject.Find("bridge").GetComponent<TrackPiece>();
		Assert.False(bridge.m_TrackCanBeConnected);
		Transform train = Find<Train>().transform;
		gl.CollectCoin(10);
		host.Tap("PowerUpIcon");
		Vector3 at = train.position;
		host.Wait(2);
		Assert.True(at == train.position);
		Assert.True(bridge.m_TrackCanBeConnected);
		host.Wait(3.5f);
		at = train.position;
		host.Wait(1);
		Assert.False(at == train.position);
	}

	[Fact]
	public void TutorialsGoOnOKOrATouchAfterTheirCooldownAndPagesTurnOneATap()
	{
		// Level01's tutorial waits for its OK button; then the suggestion screen's pages turn one a tap, then Play shows.
		PlayHost host = Begin("Level01");
		host.Swipe("up");
		Assert.Contains("Tap OK.", host.Look());
		host.Tap("TutoOK");
		string look = host.Look();
		Assert.DoesNotContain("Tap OK.", look);
		Assert.Contains("Pick a suggested train", look);
		host.Tap("SuggestionTutorialPage1");
		Assert.Contains("Then tap Play.", host.Look());
		host.Tap("SuggestionTutorialPage2");
		host.Wait(0.6f);
		look = host.Look();
		Assert.DoesNotContain("Then tap Play.", look);
		Assert.Contains("PlayButton", look);

		// Level02's forest tutorial comes when the track reaches the cell before the forest and holds the train;
		// a touch within its cooldown leaves it, a touch after it lets the train go on.
		host = Begin("Level02");
		host.Wait(1);
		host.Swipe("up");
		host.Wait(1);
		host.Swipe("up");
		for (int i = 0; i < 150 && GameObject.Find("ForestTutorial") == null; i++)
			PlayHost.Frame();
		host.Tap("ForestTutorialText");
		Assert.Contains("Only a lumberjack", host.Look());
		Transform train = Find<Train>().transform;
		Vector3 at = train.position;
		host.Wait(1);
		Assert.True(at == train.position);
		host.Tap("ForestTutorialText");
		Assert.DoesNotContain("Only a lumberjack", host.Look());
		host.Wait(1);
		Assert.False(at == train.position);

		// A puzzle level shows its pages once, one a tap.
		host = Begin(Scenes.SecretLevel, () => PlayerPrefs.SetInt("ShowSuggestionUITutorials", 0));
		Assert.Contains("Pick up the letters", host.Look());
		host.Tap("PuzzleTutorialPage1");
		Assert.Contains("Wood is free", host.Look());
		host.Tap("PuzzleTutorialPage2");
		Assert.DoesNotContain("Wood is free", host.Look());
		Assert.Equal((int)YesNo.NO, PlayerPrefs.GetInt("ShowPuzzleLevelTutorialPages", (int)YesNo.YES));
	}

	[Fact]
	public void LevelScriptingRunsWhileTheLevelIsPlayed()
	{
		// Level01's chimney puffs every two seconds: a puff grows, fades in and out, and goes.
		PlayHost host = Level01();
		ggFadeMaterial puff = Find<ggFadeMaterial>();
		for (int i = 0; i < 90 && puff != null; i++)
			PlayHost.Frame();
		for (int i = 0; i < 3 && puff == null; i++)
		{
			PlayHost.Frame();
			puff = Find<ggFadeMaterial>();
		}
		Vector3 scale = puff.transform.localScale;
		host.Wait(1);
		Assert.True(puff.transform.localScale.x > scale.x * 1.3f);
		Assert.True(puff.renderer.sharedMaterial.color.a > 0.3f);
		host.Wait(1);
		Assert.True(puff == null);
		Assert.NotNull(Find<ggFadeMaterial>());

		// The train coming into the station opens the gate, rings the bell, and shows the sign for two seconds.
		Transform gate = GameObject.Find("station_gate").transform;
		Vector3 closed = gate.position;
		PlayLevel01(host);
		for (int i = 0; i < 600 && !host.Look().Contains("Welcome to the station!"); i++)
			PlayHost.Frame();
		Assert.NotNull(GameObject.Find("One shot audio"));
		host.Wait(1);
		Assert.Equal(3, (gate.position - closed).magnitude, 2);
		host.Wait(1.5f);
		Assert.DoesNotContain("Welcome to the station!", host.Look());
	}

	// What the levels don't use yet: a timer, a random pick and a collision firing lists of the other events, those lists
	// stopped and restored; the other scripting helpers; a pulsing icon and a fading text.
	[Fact]
	public void TimersRandomPicksAndCollisionsFireTheirEventLists()
	{
		EngineHost.Reset();
		GameObject on = new GameObject("Events"), toggled = new GameObject("Toggled"), doomed = new GameObject("Doomed");
		GameObject parent = new GameObject("Parent"), mortal = new GameObject("Mortal"), late = new GameObject("Late");
		late.SetActive(false);
		GameObject prefab = new GameObject("Puff");
		EngineHost.MakePrefab(prefab);
		Animation anim = new GameObject("Dancer").AddComponent<Animation>();
		AnimationClip clip = new AnimationClip { name = "dance", length = 1 };
		anim.AddClip(clip, "dance");
		Rigidbody body = new GameObject("Body").AddComponent<Rigidbody>();
		body.isKinematic = true;
		body.useGravity = false;
		TransformScaler scaler = new GameObject("Scaler").AddComponent<TransformScaler>();
		scaler.m_ScaleAtStartup = false;
		scaler.m_Duration = 0;
		ggEventListHolder ifLate = List(on, Event<ggEventActivateGameObject>(on, e => e.GameObject = late));
		ggActionExecute timer = on.AddComponent<ggActionExecute>();
		timer.m_Timer = 1;
		timer.m_EventListHolder = List(on,
			Event<ggEventToggleGameObject>(on, e => e.GameObject = toggled),
			Event<ggEventSpawnGameObject>(on, e => { e.PrefabToInstantiate = prefab; e.ParentGameObject = parent; }),
			Event<ggEventDestroyGameObject>(on, e => e.GameObjectToDestroy = doomed),
			Event<ggEventPlayAnimation>(on, e => { e.AnimationClip = clip; e.GameObject = anim.gameObject; }),
			Event<ggEventAttachComponent>(on, e => { e.ComponentScriptName = "ggComponentSuicide"; e.Params = new float[] { 1 }; e.GameObject = mortal; }),
			Event<ggEventAttachCondition>(on, e => { e.ComponentScriptName = "ggConditionLevelStartupTime"; e.Params = new float[] { 0.5f }; e.GameObject = late; e.TrueConditionEventList = ifLate; }),
			Event<ggEventControlRigidbody>(on, e => { e.m_Rigidbody = body; e.m_OverrideIsKinematic = true; e.m_AddForce = true; e.m_Force = new Vector3(0, 0, 3); e.m_ForceMode = ForceMode.VelocityChange; }),
			Event<ggEventSendMessage>(on, e => { e.GameObject = scaler.gameObject; e.Message = "FNC_Scale"; }));
		Frames(0.9f);
		Assert.True(toggled.activeSelf);
		Frames(0.2f);
		Assert.False(toggled.activeSelf);
		Assert.Equal(1, parent.transform.childCount);
		Assert.True(doomed == null);
		Assert.True(anim.IsPlaying("dance"));
		Assert.True(late.activeSelf);
		Assert.True(new Vector3(2, 2, 2) == scaler.transform.localScale);
		Frames(1.1f);
		Assert.True(mortal == null);
		Assert.True(body.transform.position.z > 2);

		// Disabling a list puts back the body's settings however often it ran; a list that never ran leaves them.
		Rigidbody heavy = new GameObject("Heavy").AddComponent<Rigidbody>();
		System.Func<ggEventListHolder> weigh = () => List(on, Event<ggEventControlRigidbody>(on, e => { e.m_Rigidbody = heavy; e.m_OverrideMass = true; e.m_NewMass = 5; }));
		ggEventListHolder twice = weigh(), never = weigh();
		twice.Apply();
		twice.Apply();
		Assert.Equal(5, heavy.mass);
		twice.enabled = false;
		Assert.Equal(1, heavy.mass);
		never.enabled = false;
		Assert.Equal(1, heavy.mass);

		// A speed multiplier of 2 with no duration doubles a body's speed and keeps it so.
		Rigidbody sped = new GameObject("Sped").AddComponent<Rigidbody>();
		sped.useGravity = false;
		sped.velocity = new Vector3(0, 0, 1);
		sped.gameObject.AddComponent<ggComponentRigidbodyTemporarySpeedMultiplier>().m_Params = new float[] { 2, 0 };
		Frames(0.2f);
		Assert.Equal(2, sped.velocity.z, 3);

		// Stopping a list's coroutines drops its delayed events.
		GameObject held = new GameObject("Held");
		held.SetActive(false);
		ggEventListHolder delayed = List(on, Event<ggEventActivateGameObject>(on, e => { e.GameObject = held; e.m_Delay = 1; }));
		delayed.Apply();
		Frames(0.5f);
		delayed.FNC_StopAllCoroutines();
		Frames(1);
		Assert.False(held.activeSelf);

		// A move that goes nowhere, then a move three up: the object goes up.
		GameObject lift = new GameObject("Lift");
		ggMoveGameObject move = lift.AddComponent<ggMoveGameObject>();
		move.m_Duration = 1;
		Frames(0.1f);
		move.InitPlay(null, 1, new Vector3(0, 3, 0), Vector3.zero, null, ggMoveGameObject.eInterpolationType.Linear);
		Frames(1.1f);
		Assert.Equal(3, lift.transform.position.y, 2);

		// An instance made at a spawn point faces the way the point does.
		Transform spawnPoint = new GameObject("SpawnPoint").transform;
		spawnPoint.rotation = Quaternion.Euler(0, 90, 0);
		Assert.True(spawnPoint.forward == ggGameObjectInstancer.Instantiate(prefab, spawnPoint, false).transform.forward);

		// A camera kept upright behind a tilted, upside-down target turns its half turn about its own forward: it still
		// looks at the target, its right along the target's.
		Transform upsideDown = new GameObject("UpsideDown").transform;
		upsideDown.rotation = Quaternion.Euler(30, 0, 180);
		ggLocalLookAtCamera look = new GameObject("Look").AddComponent<ggLocalLookAtCamera>();
		look.m_TargetTransform = upsideDown;
		look.m_LockY = true;
		look.Compute();
		Assert.True((upsideDown.position - look.transform.position).normalized == look.transform.forward);
		Assert.True(Vector3.Dot(look.transform.right, upsideDown.right) > 0);

		// A fade plays its done list once, near the end of its fade-out.
		GameObject faded = Scenes.Shape("Faded"), marks = new GameObject("Marks");
		faded.AddComponent<ggFadeMaterial>().m_EvenToPlayOnceFadingDone =
			List(on, Event<ggEventSpawnGameObject>(on, e => { e.PrefabToInstantiate = prefab; e.ParentGameObject = marks; }));
		Frames(0.5f);
		Assert.Equal(0, marks.transform.childCount);
		Frames(0.7f);
		Assert.Equal(1, marks.transform.childCount);

		// A random pick never plays the same list twice running.
		GameObject a = new GameObject("A"), b = new GameObject("B");
		a.SetActive(false);
		b.SetActive(false);
		ggActionRandom random = on.AddComponent<ggActionRandom>();
		random.m_EventListHolderList = new List<ggEventListHolder>
		{
			List(on, Event<ggEventActivateGameObject>(on, e => e.GameObject = a)),
			List(on, Event<ggEventActivateGameObject>(on, e => e.GameObject = b)),
		};
		Frames(0.1f);
		Assert.True(a.activeSelf != b.activeSelf);
		random.FNC_Setup();
		Frames(0.1f);
		Assert.True(a.activeSelf && b.activeSelf);

		// Each timed action, stopped half way through its wait and set up again, fires once, a second after the new setup.
		GameObject timed = new GameObject("Timed"), spawned = new GameObject("Spawned");
		ggEventListHolder spawn = List(timed, Event<ggEventSpawnGameObject>(timed, e => { e.PrefabToInstantiate = prefab; e.ParentGameObject = spawned; }));
		ggActionExecute execute = timed.AddComponent<ggActionExecute>();
		ggActionExecuteMulti multi = timed.AddComponent<ggActionExecuteMulti>();
		ggActionRepeat repeat = timed.AddComponent<ggActionRepeat>();
		ggActionRandom pick = timed.AddComponent<ggActionRandom>();
		execute.m_Timer = multi.m_Timer = repeat.m_Timer = pick.m_Timer = 1;
		execute.m_PlayAtStartup = repeat.m_PlayAtStartup = pick.m_PlayAtStartup = false;
		execute.m_EventListHolder = multi.m_EventListHolder = repeat.m_EventListHolder = spawn;
		pick.m_EventListHolderList = new List<ggEventListHolder> { spawn };
		Frames(0.02f);
		timed.SendMessage("FNC_Setup");
		Frames(0.5f);
		timed.SendMessage("FNC_StopCoroutine");
		timed.SendMessage("FNC_Setup");
		Frames(0.9f);
		Assert.Equal(0, spawned.transform.childCount);
		Frames(0.2f);
		Assert.Equal(4, spawned.transform.childCount);
		// A random delay is drawn below the timer at each setup; the timer set stays.
		execute.m_RandomTimer = true;
		execute.FNC_Setup();
		execute.FNC_Setup();
		Assert.Equal(1, execute.m_Timer);

		// A falling rock fires the ground's collision list.
		GameObject ground = new GameObject("Ground"), splash = new GameObject("Splash");
		splash.SetActive(false);
		ground.AddComponent<BoxCollider>().size = new Vector3(10, 1, 10);
		ground.AddComponent<ggActionCollisionEnter>().m_EventListHolder = List(on, Event<ggEventActivateGameObject>(on, e => e.GameObject = splash));
		GameObject rock = new GameObject("Rock");
		rock.transform.position = new Vector3(0, 3, 0);
		rock.AddComponent<SphereCollider>().radius = 0.5f;
		rock.AddComponent<Rigidbody>();
		Frames(0.5f);
		Assert.False(splash.activeSelf);
		Frames(0.5f);
		Assert.True(splash.activeSelf);

		// A pulsing icon doubles and comes back each second; a fading text fades out and goes.
		GUITexture icon = new GameObject("Icon").AddComponent<GUITexture>();
		IconPulsator pulse = icon.gameObject.AddComponent<IconPulsator>();
		pulse.m_Icon = icon;
		pulse.m_PulseOnStart = true;
		GUIText text = new GameObject("Text").AddComponent<GUIText>();
		text.gameObject.AddComponent<ggFadeGui>().m_AutoSuicide = true;
		Frames(0.5f);
		Assert.InRange(icon.transform.localScale.x, 1.2f, 1.8f);
		Assert.InRange(text.material.color.a, 0.3f, 0.7f);
		Frames(0.6f);
		Assert.InRange(icon.transform.localScale.x, 1.9f, 2f);
		Assert.True(text == null);
		Frames(1f);
		Assert.InRange(icon.transform.localScale.x, 1f, 1.1f);
		// Stopped and started again within a cycle, it keeps to the one cycle.
		pulse.PulseIcon(false);
		pulse.PulseIcon(true);
		for (int i = 0; i < 8; i++)
		{
			Frames(0.5f);
			Assert.InRange(icon.transform.localScale.x, 1f, 2f);
		}
	}

	static void Frames(float seconds)
	{
		for (float t = 0; t < seconds; t += 0.02f)
			EngineHost.RunFrame(0.02f);
	}

	static T Event<T>(GameObject on, System.Action<T> set) where T : ggEventBase
	{
		T e = on.AddComponent<T>();
		set(e);
		return e;
	}

	static ggEventListHolder List(GameObject on, params ggEventBase[] events)
	{
		ggEventListHolder list = on.AddComponent<ggEventListHolder>();
		list.m_EventList = events.ToList();
		return list;
	}

	[Fact]
	public void CameraPansOverThePointsOfInterestUntilATouchThenFollowsTheTrackEndAndTheTrain()
	{
		// Level02 starts at once: the camera pans from the start towards the water and the station until a touch,
		// then comes back to the end of the track.
		PlayHost host = Begin("Level02");
		GameLogic gl = Find<GameLogic>();
		Transform rig = Find<CameraLogic>().transform;
		System.Func<float> view = () => Angle(Camera.main.transform.position - rig.position);
		float start = view();
		host.Wait(2);
		Assert.True(view() > start + 15);
		host.Swipe("up");
		float stopped = view();
		host.Wait(6);
		Assert.True(view() < stopped - 10);
		Assert.InRange(view() - Angle(gl.GetEndOfTrackPosition()), -3f, 3f);

		// Level01: once the track joins the station the camera leaves the track's end and keeps to the train.
		host = Level01();
		gl = Find<GameLogic>();
		rig = Find<CameraLogic>().transform;
		PlayLevel01(host);
		host.Wait(3);
		float train = Angle(gl.GetTrainPosition()), end = Angle(gl.GetEndOfTrackPosition());
		Assert.True(end > train + 10);
		Assert.InRange(view() - train, -4f, 4f);

		// Level02 with every point of interest ignored: nothing to pan over, the camera keeps to the end of the track.
		host = Begin("Level02", () => EngineHost.SceneBuilder = n =>
		{
			Scenes.Build(n);
			if (n == "Level02")
				Find<CameraLogic>().m_PointOfInterestList.ForEach(p => p.m_Ignore = true);
		});
		gl = Find<GameLogic>();
		rig = Find<CameraLogic>().transform;
		host.Wait(2);
		Assert.InRange(view() - Angle(gl.GetEndOfTrackPosition()), -3f, 3f);
	}
}
