/*
 * Handles a pickup. Collect plays its sound, credits coins or wood through GameLogic, plays an
 * optional event list and destroys the object. Secret coin triggers and treasures start hidden,
 * with their linked objects raised to local height 20 and not rendered. Collecting a secret
 * trigger shows those objects, drops them to height 0, spawns the coin effect and destroys the
 * trigger half a second later. FollowTrain pulls the object toward the train unless it is a secret
 * trigger guarding coins.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Collectable : MonoBehaviour
{
	public enum CollectableType
	{
		Coin,
		Wood,
		Other,
		SecretCoinTrigger,
		MoveGOActivator_OBSOLETE,
		Treasure,
	};

	public CollectableType m_CollectableType = CollectableType.Other;
	public int	m_Bonus = 10;
	public AudioClip m_OnCollectSoundToPlay;
	public List<GameObject> m_UserGOList = null;
	bool m_CanBeAttracted = true;
	public ggEventListHolder m_EventListToPlayOnCollect;

	/// <summary>
	/// Set by Collect; FNC_PlayCoinCollectPartEffect spawns nothing until it is set.
	/// </summary>
	GameLogic			s_GameLogic;

	public void ShowSelf(bool b)
	{
		ggUtils.EnableRenderers(gameObject, b);
	}

	// Use this for initialization
	void Start () {

		if (m_CollectableType == CollectableType.SecretCoinTrigger ||
		    m_CollectableType == CollectableType.Treasure)
		{
			ShowSelf(false);
			foreach(GameObject go in m_UserGOList)
			{
				Vector3 p = go.transform.localPosition;
				ggTransform.SetLocalPosition(go.transform, new Vector3(p.x, 20, p.z));
				ggUtils.EnableRenderers(go, false);

				// A secret trigger linked to any coin cannot be attracted, so FollowTrain leaves
				// it where it is; each linked object needs a Collectable component.
				if (m_CollectableType == CollectableType.SecretCoinTrigger)
				{
					Collectable c = go.GetComponent<Collectable>();
					if (c.m_CollectableType == CollectableType.Coin)
					{
						m_CanBeAttracted = false;
					}
				}
			}
		}
	}

	IEnumerator AnimateCoinsCo()
	{
		foreach(GameObject go in m_UserGOList)
		{
			go.SetActive(true);
			ggUtils.EnableRenderers(go, true);
		}
		yield return 0;
		FNC_PlayCoinCollectPartEffect();
		foreach(GameObject go in m_UserGOList)
		{
			Vector3 p = go.transform.localPosition;
			ggTransform.SetLocalPosition(go.transform, new Vector3(p.x, 0, p.z));
		}
		yield return 0;

		yield return new WaitForSeconds(0.5f);
		// Destroy takes effect at the end of the frame, so the lines after it still run.
		Destroy(gameObject);

		this.gameObject.collider.enabled = false;
		ShowSelf(false);

		yield return 0;
	}

	void AnimateCoins()
	{
		StartCoroutine(AnimateCoinsCo());
	}

	public void FNC_PlayCoinCollectPartEffect()
	{
		if (s_GameLogic != null)
		{
			Instantiate(s_GameLogic.GetCoinCollectPartEffectPrefab(), transform.position, transform.rotation);
		}
	}

	public void PlayEvent()
	{
		if (m_EventListToPlayOnCollect)
		{
			m_EventListToPlayOnCollect.Apply(transform.position, transform.rotation, false);
		}
	}

	public virtual void Collect(GameLogic gl)
	{
		s_GameLogic = gl;
		if (m_OnCollectSoundToPlay != null)
		{
			ggAudioManager.Instance.Play(m_OnCollectSoundToPlay, Vector3.zero, ggAudioManager.eAudioType.SoundFX);
		}
		
		bool doDestroy = true;
		if (m_CollectableType == CollectableType.Coin)
		{
			gl.CollectCoin(m_Bonus);
		}
		else if (m_CollectableType == CollectableType.Wood)
		{
			gl.CollectWood(m_Bonus);
		}
		else if (m_CollectableType == CollectableType.SecretCoinTrigger)
		{
			AnimateCoins();
			doDestroy = false;
		}
		PlayEvent();

		if (doDestroy)
		{
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// K is the fraction of time left, 1 at the start and 0 at the end, before ggMath.EaseInOutQuad
	/// reshapes it. The target position is read again each frame, and the object snaps to the
	/// target after the loop.
	/// </summary>
	public IEnumerator LerpPosition(Vector3 start, Transform target, float duration)
	{
		float startTime = Time.time;
		float endTime = startTime + duration;
		float currentTime = Time.time;
		while(currentTime < endTime)
		{
			float K = Mathf.Clamp01((endTime-currentTime)/(endTime-startTime));
			K = ggMath.EaseInOutQuad(1f, 0f, K);
			ggTransform.SetPosition(transform, Vector3.Lerp(start, target.position, K));
			currentTime = Time.time;
			yield return new WaitForEndOfFrame();
		}
		ggTransform.SetPosition(transform, target.position);
	}

	public void FollowTrain(GameLogic a_GameLogic, float duration)
	{
		// skip other coins
		if (m_CanBeAttracted == false)
		{
			return;
		}
		Vector3 p = transform.position;
		StartCoroutine(LerpPosition(p, a_GameLogic.GetTrainTransform(), duration));
	}
}
