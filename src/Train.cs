/*
 * Drives the lead vehicle of a train and forwards speed, update, stop and crash-animation changes
 * to its carriages and to an optional TrainAnimator. Start finds the end-of-train marker and
 * applies the ability upgrades, but nothing moves until EnableMoveTrain clears the skip flag. Each
 * FixedUpdate then derives a speed from the laid track left ahead, updates the train and then each
 * carriage, and checks for a crash against the end of track. Trigger contacts hand collectables to
 * GameLogic, and UsePowerUps spends coins to instantiate the power upgrades.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class Train : Carriage
{
	/// <summary>
	/// Inspector-editable pair of a resource amount and its coin price, kept in the
	/// m_ResourcePurchaseOption list.
	/// </summary>
	[System.Serializable]
	public class ResourcePurchaseOption
	{
		public int m_HowManyResources;
		public int m_HowManyCoins;
	}

	public TrainType m_TrainType;
	public enum TrainType 
	{ 
		Default,
        Safe,
		Vacuum,
		Radio,
		Money,
        Wedding,
        Gravy_DEPRECATED,
        Energy_DEPRECATED,
        Weatherman_DEPRECATED
	}

    public Carriage m_CarriagePrefabToUse;
	public List<ResourcePurchaseOption> m_ResourcePurchaseOption;
	public int m_ResourceGivenWhenUnlocked = 3;

	public int m_CarriageCount = 2;

    // ket slider opcio
    // a gyors gorventes soran a train minimum es maximum sebesseget hataroz meg.
    public float m_MinimumSpeed = 1.0f;
	public float m_MaximumSpeed = 7.7f;

    // lassitas-e a gyorsulas a vege fele
    public float m_MinimumSpeedWhenSlowingDown = 0.5f;
	/// <summary>
	/// Used only when the remaining track is shorter than m_SlowDownDistanceThreshold: the build
	/// speed is divided by 1 + fraction * m_SlowDownMultiplier, and the lower clamp drops to
	/// m_MinimumSpeedWhenSlowingDown.
	/// </summary>
	public float m_SlowDownMultiplier = 2.0f;
	public float m_SlowDownDistanceThreshold = 10;

	/// <summary>
	/// Above this remaining length the build speed is scaled by 1 + (distance - threshold) /
	/// threshold * m_AccelerationMultiplier; between the two thresholds it is left unscaled.
	/// </summary>
	public float m_AccelerationDistanceThreshold = 20;
	public float m_AccelerationMultiplier = 2.0f;

	public LocalizedString m_Title;
	public LocalizedString m_Description;
	public Texture2D m_UITexture;

	public List<TrainUpgrade> m_Abilities;
	public List<TrainUpgrade> m_Powers;
	public Texture2D m_PowerupIcon = null;

	public string GetTypeAsString()
	{
		return m_TrainType.ToString();
	}

	public string GetTitleAsString()
	{
		return m_Title.Get();
	}

	/// <summary>
	/// Lerp factor applied each step from the current speed toward the target: 0.5 closes half the
	/// gap, 1 jumps straight to it.
	/// </summary>
	public float m_SpeedVariationSmoothness = 0.5f;
	private float m_AccelerationMultiplierOnEndGame = 2.0f;

	public GameObject m_CoinCollectPartEffectPrefab;
	private GameObject m_CoinVacuumPrefab;
	/// <summary>
	/// Instance created on the first CoinVacuum trigger; while it exists, later CoinVacuum triggers
	/// create no further one.
	/// </summary>
	private GameObject m_CoinVacuumGO;

    public GameObject CoinVacuumPrefab { set{ m_CoinVacuumPrefab = value; } }

	private bool m_DebugDisplay = true;
	/// <summary>
	/// Carriages in the order AddCarriage received them; the last one is marked as the last
	/// carriage and is placed nearest the origin at level start.
	/// </summary>
	private List<Carriage> m_Carriages = new List<Carriage> (4);
	private Transform m_EndOfTrainTransform;

	private TrainAnimator m_TrainAnimator;

	public bool DebugDisplay { set{ m_DebugDisplay = value; } }

	// this is only used when rewinding the track: after the first usage the rewind track action
	// is deactivated so that the player can build new track again
	private int m_FirstPowerUsageCount;

	private float m_DistanceToEndOfTrack;
	/// <summary>
	/// Stops the about-to-crash events from firing on every step: cleared when they fire in the
	/// slow-down zone, and set again only once the remaining track exceeds the acceleration
	/// threshold.
	/// </summary>
	private bool m_CanPlayAboutToCrashEvent = true;
	private bool canNotCrash;

    public List<GameObject> GetCarriageListAsGameObjects()
    {
        List<GameObject> goList = new List<GameObject>(m_Carriages.Count);

        foreach (Carriage carriageComp in m_Carriages)
        {
            goList.Add(carriageComp.gameObject);
        }

        return goList;
    }

	/// <summary>
	/// The train resolves its own path follower and is marked first before the carriages resolve
	/// theirs; with no carriages, nothing is marked last.
	/// </summary>
	public void FindAllPathFollower2Components() 
	{
        FindPathFollower2Component();

		SetAsFirstCarriage ();

		foreach (Carriage carriageComp in m_Carriages) 
		{
			carriageComp.FindPathFollower2Component ();
		}

		if (m_Carriages.Count > 0) 
		{
			m_Carriages [m_Carriages.Count - 1].SetAsLastCarriage ();
		}
	}

	void Start ()
	{
		// The end-of-train child of the pivot has to exist, because both the speed computation and
		// the crash distance measure from it.
		m_Master = true;

        InitTransforms(false);

		m_EndOfTrainTransform = pivotTransform.FindChild ("end_of_train_transform").transform;

		// init powers availability
		CheckPowers ();

		// init abilities
		InitAbilities ();
	}

    /// <summary>
    /// The train starts paused and with updates skipped, so FixedUpdate does nothing until
    /// EnableMoveTrain or StartTrain runs.
    /// </summary>
    bool m_Paused = true;
    bool m_TrainStarted = false;
    public bool HasTrainStarted() { return m_TrainStarted; }
    public void StartTrain(bool playSound) { m_TrainStarted = true; EnableMoveTrain(playSound); }
	/// <summary>
	/// Enables updates on the train, its carriages and its animator, and resumes the path follower;
	/// start events and the AudioSource play only when playSound is true.
	/// </summary>
	public void EnableMoveTrain(bool playSound)
	{
		m_SkipUpdate = false;
		SetCanUpdate(true);

        Pause(false);

		if (playSound) 
		{
			m_OnStartEventList.Apply();

			PlaySound(true);
		}
	}

	bool m_SkipUpdate = true;
	public void SetSkipUpdate(bool b) { m_SkipUpdate = b; }

	public ggEventListHolder m_OnStartEventList;
	public ggEventListHolder m_OnAboutToCrashEventList;
	public ggEventListHolder m_OnCrashEventList;

	/// <summary>
	/// Order matters: the speed is pushed to the train and the carriages before CarriageUpdate, the
	/// train updates before its carriages, and the crash check runs on the moved positions. Once
	/// AnimateCurrentSpeed has run, the speed is no longer recomputed here.
	/// </summary>
	void FixedUpdate ()
	{
		if (m_SkipUpdate)
			return;

        if (m_GameLogic == null)
            return;

		if (!m_AnimatingCurrentSpeed)
			ComputeCurrentSpeed ();

		CarriageUpdate ();

		foreach (Carriage carriageComp in m_Carriages) 
		{
			carriageComp.CarriageUpdate ();
		}

		// crash the train if the position of the train is too close to
		// the end-of-track
		if (!canNotCrash) 
		{
	        bool behind = ComputeDistanceFrom(m_GameLogic.GetEndOfTrackPosition(), ref m_DistanceToEndOfTrack);
			// A crash needs both conditions: the end of track lies behind the end-of-train
			// transform and is within the global threshold. While both hold, the crash events and
			// TrainCrashed are issued on each step that reaches this check.
			if (behind && m_DistanceToEndOfTrack <= m_GameLogic.m_GlobalSettingsPrefab.m_ThresholdDistanceToEndOfTrackWhenCrash)
			{
				m_OnCrashEventList.Apply ();

				m_GameLogic.TrainCrashed ();
			}
		}
	}

	public void CanNotCrash() 
	{
		canNotCrash = true;
	}

	/// <summary>
	/// dist always gets the full straight-line distance, and the result is true when pos is behind
	/// the transform's forward axis. Example: forward (0,0,1) and pos 3 units back give dot -3,
	/// which returns true with dist 3.
	/// </summary>
	private bool ComputeDistanceFrom(Vector3 pos, ref float dist)
	{
		Vector3 toPos = pos - GetEndOfTrainTransform().position;
		float dot = Vector3.Dot(GetEndOfTrainTransform().forward, toPos);
		dist = toPos.magnitude;
		return dot < 0.0f;
	}

	void OnGUI ()
	{
		if (!m_DebugDisplay)
			return;

        if (m_GameLogic == null)
            return;


		string txt = string.Empty;
        txt += "Train CurrentSpeed: " + m_CurrentSpeed;
        txt += "\nAverageBuildSpeed: " + m_GameLogic.GetAverageBuildSpeed();
        txt += "\nDistanceToEndOfTrack: " + m_DistanceToEndOfTrack;
        GUI.TextArea(new Rect(x: 610, y: 0, width: 300, height: 60), txt);
	}

    private bool m_MoveAtConstantSpeed = false;
	public void MoveAtConstantSpeed()
	{
		m_MoveAtConstantSpeed = true;
	}

	private bool m_AnimatingCurrentSpeed = false;
	public float m_AnimatedCurrentSpeed = 0.0f;

	/// <summary>
	/// The target starts from the track's average build speed. It is scaled by how much track
	/// remains ahead, which is the track length from the current path index minus the train's
	/// pivot-to-end distance. The target is then clamped, blended with the current speed and pushed
	/// to the train, its carriages and its animator.
	/// </summary>
	private void ComputeCurrentSpeed()
	{
		if (m_AnimatingCurrentSpeed)
			return;

		float distance = 0.0f;

		// start from the index of the current path where the train is positioned
		distance = m_GameLogic.ComputeRealTrackLengthFrom(PathFollower.m_CurrentPathListIndex, transform.position) -
		    Vector3.Distance(transform.position, GetEndOfTrainTransform().position);

		// build speed on terrain
		float buildSpeed = m_GameLogic.GetTrackAverageBuildSpeed(); 

		// slow down if we're near to the end of the track  
		bool lerpSpeed = false;

		// igy ugye allandoan valtozik...
		lerpSpeed = true;

		// most nezzuk meg ott vagyunk-e mar hogy atvariel a slowworker team-e
		float slowWorkerTreshold = m_MinimumSpeed;
		// Example: threshold 10, multiplier 2 and distance 4 give fraction 0.6 and factor 1 / 2.2
		// ≈ 0.45, so a build speed of 3 becomes about 1.36. After DisableSlowDown the threshold is
		// 0, and this branch needs a negative distance.
		if (distance < m_SlowDownDistanceThreshold)
		{
		    float percentFullSlowLerp = (m_SlowDownDistanceThreshold - distance) / m_SlowDownDistanceThreshold;
			float slowDownFactor = 1.0f / (1.0f + percentFullSlowLerp * m_SlowDownMultiplier);
			buildSpeed *= slowDownFactor;
			slowWorkerTreshold = m_MinimumSpeedWhenSlowingDown;

            // update speed of the background -> get slower
            m_GameLogic.UpdateCameraSlowDown(percentFullSlowLerp);

			if (m_CanPlayAboutToCrashEvent)
			{
				m_OnAboutToCrashEventList.Apply ();
				m_CanPlayAboutToCrashEvent = false;
			}
        }
		else if (distance > m_AccelerationDistanceThreshold)
		{
			// Example: threshold 20, multiplier 2 and distance 30 give 1 + 10 / 20 * 2 = 2, which
			// doubles the build speed.
			float accelerationFactor = 1 + (distance - m_AccelerationDistanceThreshold) / m_AccelerationDistanceThreshold * m_AccelerationMultiplier;
			buildSpeed *= accelerationFactor;
            m_CanPlayAboutToCrashEvent = true;
        }

        // for the last level
		if (m_MoveAtConstantSpeed)
			buildSpeed = m_MaximumSpeed;
		else
			buildSpeed = Mathf.Clamp(buildSpeed, slowWorkerTreshold, m_MaximumSpeed);

		// now apply the interpolation if we're in a zone where we want to avoid the granular, ladder-like acceleration of the train
		float lerpFactor = (lerpSpeed ? m_SpeedVariationSmoothness : 1.0f);
		// lerpSpeed is set to true above, so the factor is m_SpeedVariationSmoothness. Example:
		// current 2, target 4 and factor 0.5 give 3; the next step gives 3.5.
		float trainSpeed = Mathf.Lerp(a: m_CurrentSpeed, b: buildSpeed, t: lerpFactor);

        // ha hatraversz gyorsan a vonatot!
        if (PathFollower.GetRewind)
            trainSpeed = slowWorkerTreshold;

		// UPDATE THE VERY ACTUAL SPEED OF THE TRAIN (and carriages too)
		SetCurrentSpeed(trainSpeed);
	}

	/// <summary>
	/// Multiplies the current speed once (by 2 by default, so 4 becomes 8) and freezes it there,
	/// because FixedUpdate stops calling ComputeCurrentSpeed and nothing in this class clears the
	/// flag.
	/// </summary>
	public void AnimateCurrentSpeed()
	{
		m_AnimatingCurrentSpeed = true;

		SetCurrentSpeed(m_CurrentSpeed * m_AccelerationMultiplierOnEndGame);
	}

    /// <summary>
    /// Dispatches on the tag of the collider entered. Each branch fetches the matching component
    /// and does nothing when it is missing.
    /// </summary>
    void OnTriggerEnter (Collider other)
    {
        // collect coin
        if (other.tag == "Coin") 
        {
            Collectable collectable = other.gameObject.GetComponent<Collectable>();
            if(collectable != null)
                collectable.Collect(m_GameLogic);
        }
		else if (other.tag == "CheckpointEndLevel") 
		{
			CheckpointAtEndLevelStation checkpointAtEndLevelStation = other.gameObject.GetComponent<CheckpointAtEndLevelStation>();
			if(checkpointAtEndLevelStation != null)
				checkpointAtEndLevelStation.Collect(m_GameLogic);
		}
		else if (other.tag == "CoinVacuum") 
		{
			// ha onnan jon elo a kocsi, hogy "coin vacum"
			if (m_CoinVacuumPrefab != null && m_CoinVacuumGO == null)
			{
				// Created only when a prefab was assigned through CoinVacuumPrefab and no instance
				// exists yet. As a child at local zero, it moves with the train.
				m_CoinVacuumGO = (GameObject)Instantiate (m_CoinVacuumPrefab);
				m_CoinVacuumGO.transform.parent = transform;
				m_CoinVacuumGO.transform.localPosition = Vector3.zero;
			}

            // felvesszuk amugy is a penzt!
            Collectable collectable = other.gameObject.GetComponent<Collectable>();
            if (collectable != null)
                collectable.Collect(m_GameLogic);
		}
		else if (other.tag == "ExtraWorker") 
		{
			EndOfTrackCollider.CollectExtraWorker (other, m_GameLogic);
		}
		else if (other.tag == "BridgeActivator")
		{
			Collectable collectable = other.gameObject.GetComponent<Collectable>();
			if(collectable != null)
				collectable.Collect(m_GameLogic);
		}
		else if (other.tag == "PuzzleLetter")
		{
			LetterCollectable collectable = other.gameObject.GetComponent<LetterCollectable>();
			if(collectable != null)
				collectable.Collect(m_GameLogic);
		}
		else if (other.tag == "BirdSpy")
		{
			BirdSpyCollectable collectable = other.gameObject.GetComponent<BirdSpyCollectable>();
			if(collectable != null)
				collectable.Collect(m_GameLogic);
		}
                else if (other.tag == "SecretLevelFound")
                {
                    SecretLevelFinderCollectable collectable = other.gameObject.GetComponent<SecretLevelFinderCollectable>();
                    if(collectable != null)
                            collectable.Collect(m_GameLogic);
                }
		else if (other.tag == "TreasureCollectable")
        {
            TreasureCollectable collectable = other.gameObject.GetComponent<TreasureCollectable>();
            if (collectable != null)
                collectable.Collect(m_GameLogic);
        }
	}    

    public void StopAnim()
	{
        Stop();

        foreach (Carriage carriageComp in m_Carriages)
        {
            carriageComp.Stop();
        }
	}

	public void AddCarriage(Carriage instCarriageComp)
	{
		m_Carriages.Add (instCarriageComp);
	}

    public bool IsPaused() { return m_Paused; }
    /// <summary>
    /// Only records the flag and stops or resumes the path follower; the update and skip state stay
    /// as they are.
    /// </summary>
    public void Pause(bool b)
    {
        m_Paused = b;
        if (b)
        {
            PathFollower.Stop();
        }
        else
        {
            PathFollower.Resume();
        }
    }
    public void Rewind() { PathFollower.Rewind(); }

    /// <summary>
    /// This hides the Carriage method rather than overriding it, so the call reaches the carriages
    /// and the animator only through a Train reference. SetCurrentSpeed works the same way.
    /// </summary>
    public new void SetCanUpdate(bool b) 
	{ 
		base.SetCanUpdate(b);

		foreach (Carriage carriageComp in m_Carriages) 
		{
			carriageComp.SetCanUpdate(b);
		}

		if (m_TrainAnimator != null)
			m_TrainAnimator.PlayAnimations (b);
	}

    public new void SetCurrentSpeed(float f) 
	{
		base.SetCurrentSpeed(f);

		foreach (Carriage carriageComp in m_Carriages) 
		{
			carriageComp.SetCurrentSpeed (f);
		}

		if (m_TrainAnimator != null)
			m_TrainAnimator.UpdateMoveAnimSpeed (f);
	}

    /// <summary>
    /// The volume is re-read from the SoundFX setting on every call; without an AudioSource,
    /// nothing happens.
    /// </summary>
    public void PlaySound(bool play)
    {
        AudioSource audioSource = GetComponent<AudioSource>();
        if (audioSource == null)
            return;

		audioSource.volume = ggAudioManager.Instance.GetVolume(ggAudioManager.eAudioType.SoundFX);

        if (play)
            audioSource.Play();
        else
            audioSource.Stop();
    }

    public Transform GetEndOfTrainTransform()
    {
        return m_EndOfTrainTransform;
    }

	public void DisableSlowDown()
	{
		m_SlowDownDistanceThreshold = 0.0f;
	}

	public int GetFirstPowerUsageCount()
	{
		return m_FirstPowerUsageCount;
	}

	public int GetPowerCount()
	{
		return m_Powers.Count;
	}

	/// <summary>
	/// The usage budget for UsePowerUps comes from the first power only; with no powers it stays 0.
	/// </summary>
	private void CheckPowers()
	{
		if (m_Powers.Count == 0)
			return;

		m_FirstPowerUsageCount = m_Powers [0].m_UsageCount;
	}

	private void InitAbilities()
	{
		foreach (TrainUpgrade abilityPrefab in m_Abilities) 
		{
			ExecuteUpgrade (abilityPrefab);
		}
	}

	/// <summary>
	/// Several upgrade types undo their effect in OnDestroy, so the destroy timing sets how long
	/// the effect lasts. The instance is destroyed after m_Duration seconds when that is positive,
	/// after 0.25 s when m_UsageCount is 0, and otherwise it stays.
	/// </summary>
	private void ExecuteUpgrade(TrainUpgrade tuPrefab)
	{
		TrainUpgrade instAbility = (TrainUpgrade)Instantiate (tuPrefab);
		instAbility.Execute (transform, Vector3.zero);

		// start delete the worker if the ability has a duration
		if (instAbility.m_Duration > 0) {
			StartCoroutine (DestroyGameObjectAfterNSeconds (instAbility.gameObject, instAbility.m_Duration));
		} else if (instAbility.m_UsageCount == 0) {
			StartCoroutine (DestroyGameObjectAfterNSeconds (instAbility.gameObject, 0.25f));
		}
    }

    private IEnumerator DestroyGameObjectAfterNSeconds(GameObject go, float after)
    {
        yield return new WaitForSeconds(after);
        Destroy(go);
    }

	public int ComputeTotalCoinCostForAllPowers()
	{
		int totalCost = 0;

		foreach (TrainUpgrade tuPower in m_Powers) 
		{
			totalCost += tuPower.m_CoinCost;
		}

		return totalCost;
	}

	/// <summary>
	/// Returns false without touching maxDuration when there are no powers or the budget is 0, and
	/// returns false after zeroing it when coins fall short. Otherwise it spends the summed cost
	/// once, instantiates each power, keeps the longest duration and uses up one use. Example:
	/// costs 5 and 10 need 15 coins, and durations 3 and 8 give 8.
	/// </summary>
	public bool UsePowerUps (ref float maxDuration)
	{
		if (m_Powers == null || m_Powers.Count == 0)
			return false;

		if (m_FirstPowerUsageCount == 0)
			return false;

		maxDuration = 0.0f;

		// check how many coins all powers cost
		int totalCoinCost = ComputeTotalCoinCostForAllPowers();
		if (!m_GameLogic.CanSpend (totalCoinCost))
			return false;

		if (totalCoinCost > 0)
		{
			m_GameLogic.SpendCoin (totalCoinCost);
		}

		foreach (TrainUpgrade tuPower in m_Powers) 
		{
			maxDuration = Mathf.Max (maxDuration, tuPower.m_Duration);

			ExecuteUpgrade (tuPower);
		}

		m_FirstPowerUsageCount--;

		return true;
	}

	public void SetTrainAnimator(TrainAnimator trainAnimator)
	{
		m_TrainAnimator = trainAnimator;
	}

	/// <summary>
	/// True when the train is on one of the two path pieces just before index i; for example, i = 5
	/// matches indices 4 and 3.
	/// </summary>
	public bool NeedRewind(int i)
	{
		return PathFollower.m_CurrentPathListIndex == i - 1 || PathFollower.m_CurrentPathListIndex == i - 2;
	}

	// At the start of the level both the train and the carriages have to be positioned according to the
	// currently setup track
	public void SetTrainAndCarriagesPositionForPathFollowerHandlerInit()
	{
        float awayFromTrainCenter = 0f;

		// Lays the train out along +z from the origin, with the last carriage nearest 0 and each
		// piece centred on its own length. Example: carriages A (2) and B (3) and a train of
		// length 4 put B at 1.5, A at 4 and the train at 7.
		for (int i = m_Carriages.Count - 1; i >= 0; i--) 
		{
			Carriage carriageComp = m_Carriages [i];
            awayFromTrainCenter += carriageComp.m_CarriageLength * 0.5f;
            carriageComp.transform.position = new Vector3(x: 0, y: 0, z: awayFromTrainCenter);
            awayFromTrainCenter += carriageComp.m_CarriageLength * 0.5f;
		}

        awayFromTrainCenter += m_CarriageLength * 0.5f;
        transform.position = new Vector3(0, 0, awayFromTrainCenter);
    }

	public GameObject GetCoinCollectPartEffectPrefab()
	{
		return m_CoinCollectPartEffectPrefab;
	}

	// Animate everything separately
	public void CrashMe()
	{
		// The train pivot and each carriage pivot tween to an absolute local rotation about the
		// forward axis. The carriages alternate direction, and the first turns opposite to the
		// train.
		Holoville.HOTween.HOTween.To(GetPivotTransform(), 
			m_GameLogic.m_GlobalSettingsPrefab.m_TrainOnCrashAnimDuration, 
			new Holoville.HOTween.TweenParms().
			Prop("localRotation", Quaternion.AngleAxis(m_GameLogic.m_GlobalSettingsPrefab.m_TrainOnCrashAnimRotation, Vector3.forward), false).
			Ease(Holoville.HOTween.EaseType.EaseOutBounce));

		float flipDir = -1.0f;
		foreach (Carriage carriageComp in m_Carriages)
		{
			Holoville.HOTween.HOTween.To(carriageComp.GetPivotTransform().transform, 
				m_GameLogic.m_GlobalSettingsPrefab.m_TrainOnCrashAnimDuration, 
				new Holoville.HOTween.TweenParms().
				Prop("localRotation", Quaternion.AngleAxis(m_GameLogic.m_GlobalSettingsPrefab.m_TrainOnCrashAnimRotation, flipDir * Vector3.forward), false).
				Ease(Holoville.HOTween.EaseType.EaseOutBounce));

			flipDir *= -1.0f;
		}
	}

	public void IncreaseCarriagesColliderSize()
	{
		foreach (Carriage carriageComp in m_Carriages)
		{			
			carriageComp.IncrSphereColliderSize (2.0f);
		}
	}
	
}
