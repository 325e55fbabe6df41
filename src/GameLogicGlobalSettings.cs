/*
 * Holds inspector-set tuning values and asset lists for the game, and answers picks from those
 * lists. Music is taken in list order, loading tips and special passengers at random, and profile
 * pictures as three distinct seeded picks. The nested WorkerDesc and TrainDesc classes pair a
 * prefab with lock state and a resource count kept in GameApplication storage. Their Init must run
 * before Locked, FreeResource or ResourceCount are read, because the fields start as locked, not
 * free and zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameLogicGlobalSettings : MonoBehaviour
{
	public Texture2D m_ValidTrackWhiteTexture;
	public Texture2D m_InvalidTrackRedTexture;
	public float m_TrainStopDurationAtStation;
	public float m_OnTouchDisableTutorialCoolDown = 0.5f;

	public AudioClip m_DefaultUIButtonSound;
	/// <summary>
	/// Static slot for the button sound; nothing in this class assigns it from
	/// m_DefaultUIButtonSound.
	/// </summary>
	public static AudioClip s_DefaultUIButtonSound = null;

	public List<CoinsGenContent> m_CoinsGCList;
	public List<RewindsGenContent> m_RewindsGCList;
	public int m_CoinCollectedPerPassenger = 15;

	public int m_WoodToCoinConversionRate = 2;
	public int m_TimeToCoinConversionRate = 2;
	public int m_TrackCoinCostWhenRanOutOfWood = 2;
	public int m_BlinkWoodStockWhenUnder = 10;
	public float m_TrainAccelerationMultiplierOnEndGame = 2.0f;

	public float m_TrainOnCrashAnimDuration = 0.5f;
	public float m_TrainOnCrashAnimRotation = 60.0f;
	public float m_ThresholdDistanceToEndOfTrackWhenCrash = 1.2f;

	public List<SpecialPassengerDetails> m_SpecialPassengerDetailsList;
	public List<Material> m_AdditionnalPassengerMaterials;
	public List<Texture2D> m_AdditionnalPassengerTextures;
	public int m_TrackPieceInConstructionMaxCount = 1;

	public List<AudioClip> m_MusicList;
	public List<LoadingTip> m_LoadingTipPrefabs;

	public float m_MusicVolume = 0.7f;
	public float m_SoundFXVolume = 0.7f;
	public float m_VoiceVolume = 0.7f;

	public Vector3 m_StraightTrackSize = new Vector3(10.0f, 10.0f, 10.0f);
	public int m_RotStepCount = 48;
	
	public Texture2D m_DefaultPlayerFBPic;
	public List<Texture2D> m_DefaultFBProfilePics;

	public int m_ExtraCarriageCoinsCost = 10000;

	public int m_RewindBonusWhenConnectedToFacebook = 3;
	public int m_RewindBonusWhenLikeFacebookPage = 3;
	public int m_CoinBonusWhenConnectedToFacebook = 500;
	public int m_CoinBonusWhenLikeFacebookPage = 500;
	public int m_CoinBonusWhenPostToFacebook = 50;
	
	public GameObject m_EndOfTrackPrefabUp, m_EndOfTrackPrefabDown, m_EndOfTrackPrefabLeft, m_EndOfTrackPrefabRight;
	public List<WorkerDesc> m_WorkerDescList;
	public List<TrainDesc> m_TrainDescList;

	/// <summary>
	/// Starts at -1 so the first GetRandomMusic call returns index 0.
	/// </summary>
	private int previousR = -1;
	/// <summary>
	/// Index of the last tip returned by GetRandomLoadingTipPrefab, used to avoid showing the same
	/// tip twice in a row; -1 means none yet.
	/// </summary>
	private int lastLoadingTipPrefabIndex = -1;

	/// <summary>
	/// Picks a uniform index in [0, Count) and returns it through idx as well as the entry, so the
	/// caller can remember which one it got.
	/// </summary>
	public SpecialPassengerDetails GetRandomSpecialPassengerDetails(ref int idx)
	{
		idx = UnityEngine.Random.Range(0,m_SpecialPassengerDetailsList.Count);
		return m_SpecialPassengerDetailsList[idx];
	}

	/// <summary>
	/// Steps through m_MusicList in order rather than at random: from previousR 1 with Count 3 it
	/// returns index 2, then wraps to 0. Null entries are skipped by calling again, which moves on
	/// one more slot.
	/// </summary>
	public AudioClip GetRandomMusic()
	{
		int r = this.previousR + 1;
		if(r == this.previousR)
			r++;
		if(r == this.m_MusicList.Count)
			r = 0;
		this.previousR = r;
		if(this.m_MusicList[this.previousR] == null)
		{
			return GetRandomMusic();
		}
		return this.m_MusicList[this.previousR];
	}

	/// <summary>
	/// With a single prefab it returns that prefab without checking it and leaves loadingTipLength
	/// as the caller set it. Otherwise it draws a random index and, if that matches the last tip,
	/// moves one further, wrapping past the end. For example, with Count 3 and last tip 2, a draw
	/// of 2 becomes 3 and then 0. A null or invalid tip triggers a fresh draw.
	/// </summary>
	public LoadingTip GetRandomLoadingTipPrefab(ref int loadingTipLength)
	{
		if(m_LoadingTipPrefabs.Count == 1) {
			return m_LoadingTipPrefabs[0];
		}
		int r = UnityEngine.Random.Range(0,m_LoadingTipPrefabs.Count);
		if(r == lastLoadingTipPrefabIndex) {
			r++;
		}
		if(r == m_LoadingTipPrefabs.Count) {
			r = 0;
		}

		lastLoadingTipPrefabIndex = r;

		if(m_LoadingTipPrefabs[r] == null || !m_LoadingTipPrefabs[r].IsValid())
		{
			return GetRandomLoadingTipPrefab(ref loadingTipLength);
		}

		// The tip's text length goes back to the caller through the ref parameter alongside the
		// prefab itself.
		loadingTipLength = m_LoadingTipPrefabs[r].getTextLength();


		return m_LoadingTipPrefabs[r];
	}

	/// <summary>
	/// Seeding makes the three pictures depend only on seed, so the same seed always yields the
	/// same trio. This also resets the shared UnityEngine.Random state for later callers. The retry
	/// loops need at least three entries to ever finish.
	/// </summary>
	public void Get3RandomDefaultFBProfilePic(int seed, ref Texture2D tex1, ref Texture2D tex2, ref Texture2D tex3)
	{
		UnityEngine.Random.seed = seed;
		int r = UnityEngine.Random.Range(0,m_DefaultFBProfilePics.Count);
		int r2 = r;
		int r3 = r;
		while(r2 == r)
		{
			r2 = UnityEngine.Random.Range(0,m_DefaultFBProfilePics.Count);
		}
		while(r3 == r || r3 == r2)
		{
			r3 = UnityEngine.Random.Range(0,m_DefaultFBProfilePics.Count);
		}
		tex1 = m_DefaultFBProfilePics[r];
		tex2 = m_DefaultFBProfilePics[r2];
		tex3 = m_DefaultFBProfilePics[r3];
	}

	/// <summary>
	/// Left, Up and Down map to their own prefabs; Right and any other value fall through to the
	/// right-facing prefab.
	/// </summary>
	public Object GetEndOfTrackPrefab(TrackPiece.CurrentDirection currCD)
	{
		if(currCD == TrackPiece.CurrentDirection.Left)
			return m_EndOfTrackPrefabLeft;
		else if(currCD == TrackPiece.CurrentDirection.Up)
			return m_EndOfTrackPrefabUp;
		else if(currCD == TrackPiece.CurrentDirection.Down)
			return m_EndOfTrackPrefabDown;
		return m_EndOfTrackPrefabRight;
	}

	/// <summary>
	/// Matches on the prefab reference, not on type name, and returns null when no entry uses that
	/// prefab.
	/// </summary>
	public TrainDesc FindTrainDesc(Train trainPrefab)
	{
		foreach (TrainDesc desc in m_TrainDescList) {
			if(desc.m_TrainPrefab == trainPrefab) {
				return desc;
			}
		}
		
		return null;
	}

	public WorkerDesc FindWorkerDesc(Worker workerPrefab)
	{
		foreach (WorkerDesc desc in m_WorkerDescList) {
			if(desc.m_WorkerPrefab == workerPrefab) {
				return desc;
			}
		}
		
		return null;
	}

	/// <summary>
	/// Returns the index of the first entry whose type string equals wType. An empty string or no
	/// match gives 0, so the first list entry acts as the default.
	/// </summary>
	private int FindWorker(string wType)
	{
		if (wType != string.Empty)
		{
			for (int i = 0; i < m_WorkerDescList.Count; i++)
			{
				if (wType == m_WorkerDescList[i].GetTypeAsString())
				{
					return i;
				}
			}
		}
		
		return 0;
	}

	private int FindTrain(string tType)
	{
		if (tType != string.Empty)
		{
			for (int i = 0; i < m_TrainDescList.Count; i++)
			{
				if (tType == m_TrainDescList[i].GetTypeAsString())
				{
					return i;
				}
			}
		}
		
		return 0;
	}

	/// <summary>
	/// Serializable so these entries can be edited as lists in the Unity inspector; they carry a
	/// store product id and price for a coin pack.
	/// </summary>
	[System.Serializable]
	public class CoinsGenContent
	{
		public string m_Desc;
		public int m_HowManyCoins;
		public float m_HowMuchRealMoney;
		public string m_ITunesProductId;
	}

	[System.Serializable]
	public class RewindsGenContent
	{
		public string m_Desc;
		public int m_HowManyRewinds;
		public float m_HowMuchRealMoney;
		public string m_ITunesProductId;
	}

	[System.Serializable]
	public class SpecialPassengerDetails
	{
		public string m_Desc;
		public GameObject m_PassengerPrefabOverride;
		public Material m_MaterialOverride;
		public Treasure m_Reward;
		public Texture2D m_GuiTexture;
	}

	/// <summary>
	/// Pairs a worker prefab with lock and resource state that Init loads from GameApplication
	/// storage.
	/// </summary>
	[System.Serializable]
	public class WorkerDesc
	{
		public Worker m_WorkerPrefab;
		public bool m_HackDontTouchThis;
		
		/// <summary>
		/// Starts locked until Init reads the stored state.
		/// </summary>
		private bool m_Locked = true;
		private bool m_FreeResource;
		private int m_ResourceCount;
		
		public bool Locked
		{
			get { return m_Locked; }
			set { m_Locked = value; }
		}

		public bool FreeResource
		{
			get { return m_FreeResource; }
		}
		
		public int ResourceCount
		{
			get { return m_ResourceCount; }
			// Each assignment is written straight to storage through Save.
			set 
			{ 
				m_ResourceCount = value;
				Save();
			}
		}
		
		public Worker.WorkerType GetWorkerType()
		{
			return m_WorkerPrefab.m_WorkerType;
		}
		
		public string GetTypeAsString()
		{
			return m_WorkerPrefab.GetTypeAsString();
		}
		
		public string GetTitle()
		{
			return m_WorkerPrefab.m_Title.Get();
		}
		
		public string GetTitle(ref GUIText gt)
		{
			return m_WorkerPrefab.m_Title.UpdateGuiText(ref gt);
		}
		
		public string GetDescription(ref GUIText gt)
		{
			return m_WorkerPrefab.m_Description.UpdateGuiText(ref gt);
		}
		
		public void Init(int totalStarCount)
		{
			bool locked = GameApplication.GetWorkerLocked(GetTypeAsString());
			// if the item was previously free, it should be unlocked
            Locked = (locked && !FreeResource);
			
			m_ResourceCount = GameApplication.GetWorkerCount(GetTypeAsString());
			
			// if we don't have any purchase options at all, this is a free pack
			if(m_WorkerPrefab.m_ResourcePurchaseOption == null ||
			   0 == m_WorkerPrefab.m_ResourcePurchaseOption.Count ||
			   int.MaxValue == GameApplication.GetWorkerCount(GetTypeAsString()))
			{
				m_FreeResource = true;
				Locked = false;		
			}				
		}
		
		private void Save()
		{
			// Free packs are stored as int.MaxValue instead of their count, which Init recognises
			// as the free marker.
			int resCount = m_FreeResource ? int.MaxValue : m_ResourceCount;
			GameApplication.SetWorkerCount(GetTypeAsString(), resCount);
		}
	}

	[System.Serializable]
	public class TrainDesc
	{
		public Train m_TrainPrefab;
		public bool m_HackDontTouchThis;
		
		private bool m_Locked = true;
		private bool m_FreeResource;
		private int m_ResourceCount;
		
		public bool Locked
		{
			get { return m_Locked; }
			set { m_Locked = value; }
		}

		public bool FreeResource
		{
			get { return m_FreeResource; }
		}
		
		public int ResourceCount
		{
			get { return m_ResourceCount; }
			set 
			{ 
				m_ResourceCount = value;
				Save();
			}
		}
		
		public string GetTypeAsString()
		{
			return m_TrainPrefab.GetTypeAsString();
		}
		
		public string GetTitle()
		{
			return m_TrainPrefab.m_Title.Get();
		}
		
		public string GetTitle(ref GUIText gt)
		{
			return m_TrainPrefab.m_Title.UpdateGuiText(ref gt);
		}
		
		public string GetDescription(ref GUIText gt)
		{
			return m_TrainPrefab.m_Description.UpdateGuiText(ref gt);
		}
		
		public void Init(int totalStarCount)
		{
			bool locked = GameApplication.GetTrainLocked(GetTypeAsString());
			// if the item was previously free, it should be unlocked
            Locked = (locked && !FreeResource);

			// Unlike WorkerDesc, a free train found locked in storage is also unlocked in storage,
			// not just in memory.
			if (FreeResource && locked)
			{
				// unlock the free item!
				GameApplication.SetTrainUnlocked(GetTypeAsString());
				Locked = false;
			}
			
			m_ResourceCount = GameApplication.GetTrainCount(GetTypeAsString());
			
			// if we don't have any purchase options at all, this is a free pack
			if(m_TrainPrefab.m_ResourcePurchaseOption == null ||
			   0 == m_TrainPrefab.m_ResourcePurchaseOption.Count ||
			   int.MaxValue == GameApplication.GetTrainCount(GetTypeAsString()))
			{
				m_FreeResource = true;
				Locked = false;
			}			
		}
		
		private void Save()
		{
			int resCount = m_FreeResource ? (int.MaxValue) : (m_ResourceCount);
			GameApplication.SetTrainCount(GetTypeAsString(), resCount);
		}
	}
}
