/*
 * Lays prefab instances out evenly on a circle, hangs that ring under a pivot parented to a
 * camera, and turns it one step per horizontal swipe. Awake sets up the ggMoveGameObject on the
 * same object. Start builds the ring, wraps each instance in its own pivot, and selects index 0.
 * Update turns every instance toward the camera and, when the move script is idle, checks touch 0
 * for a swipe. A swipe changes the selected index with wraparound, zooms the new item forward and
 * the old one back, rotates the ring one step and fires the selection delegate after the move.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class CircleMenu : MonoBehaviour
{
	public Camera m_CustomCamera = null;

	public Vector3 m_PositionInCameraSpace;
	public MenuType m_MenuType = MenuType.Trains;

	/// <summary>
	/// Only swipes ending inside this rect count, using the point from
	/// InputLogic.ComputeInScreenSpace; the default covers 0.5 to 1.0 on both axes.
	/// </summary>
	public Rect m_SwipeTouchAreaInScreenPct = new Rect(0.5f,0.5f,0.5f,0.5f);
	/// <summary>
	/// Minimum horizontal swipe length, in the same space as the swipe rect; shorter swipes are
	/// ignored.
	/// </summary>
	public float m_SwipeMinimumMagnitude = 0.1f;

	public float m_InitialYRotation = 0f;
	public float m_InitialXRotation = 30f;

	public ggMoveGameObject.eInterpolationType m_AnimationDurationInterpolationType;
	public float m_DistanceFromOrigin=5f;
	/// <summary>
	/// The selected item's pivot moves this far against camera forward, toward the camera; zero
	/// turns zooming off.
	/// </summary>
	public float m_WhenSelectedZoomInCameraSpace=5f;
	public float m_WhenSelectedZoomAnimDuration=1f;
	public EaseType m_WhenSelectedZoomAnimEaseType = EaseType.EaseInOutQuad;

	public float m_AnimationDuration=1.5f;

	public List<GameObject> m_Prefabs;
	/// <summary>
	/// One instance per prefab, in prefab order, so an index means the same item in both lists.
	/// </summary>
	List<GameObject> m_InstancedGameObjects;

	public bool m_NoParticleEffects = true;
	public string m_InstancePivotName = "pivot";
	public float m_InstanceYOrientation = 0f;

	ggMoveGameObject m_MoveScript;
	/// <summary>
	/// Kept in 0..Count-1 by SetCurrentlySelectedPrefab.
	/// </summary>
	int m_CurrentlySelectedPrefab;

	public bool m_DebugSwipe = false;
	public bool m_DebugShowCurrentlySelectedPrefab;
	public bool m_DebugSelectedPrefabDelegate;

	public bool m_InvertSwipe = true;

	public delegate void OnSelectedPrefabDelegate(int idx, GameObject go);
	public OnSelectedPrefabDelegate m_OnSelectedPrefabDelegate;

	public delegate void OnGameObjectsInstancedDelegate();
	public OnGameObjectsInstancedDelegate m_OnGameObjectsInstancedDelegate;

	public List<GameObject> GetInstancedGameObjects()
	{
		return m_InstancedGameObjects;
	}

	public enum MenuType
	{
		Workers,
		Trains
	}

	/// <summary>
	/// The zoomed item and its tween, kept so the tween can be killed and the item sent back before
	/// the next one zooms.
	/// </summary>
	GameObject m_LastSelectedPrefab;
	Tweener m_LastSelectedPrefabTweener;

	/// <summary>
	/// For example, four prefabs give 90 degrees between neighbours and per swipe.
	/// </summary>
	float GetRotationStepInDegrees()
	{
		return 360f / m_Prefabs.Count;
	}

	Vector3 GetEndRotationOffset()
	{
		return new Vector3(0, GetRotationStepInDegrees(), 0);
	}

	void TestOnSelectedPrefabDelegate(int idx, GameObject go)
	{
		Debug.Log("idx=" + idx + " go = " + go);
	}

	/// <summary>
	/// Does nothing if the zoom distance or duration is zero. Otherwise it stops the previous
	/// item's tween, tweens that item's parent back to local zero, where Start placed it, and
	/// tweens the new item's parent toward the camera.
	/// </summary>
	void ZoomSelectedPrefabTowardsCamera(GameObject go)
	{
		if (m_WhenSelectedZoomInCameraSpace == 0f)
		{
			return;
		}
		if (m_WhenSelectedZoomAnimDuration == 0f)
		{
			return;
		}

		if (m_LastSelectedPrefab != null)
		{
			HOTween.Kill(m_LastSelectedPrefabTweener);
			GameObject parent = ggUtils.GetParent(m_LastSelectedPrefab);
			HOTween.To(parent.transform, m_WhenSelectedZoomAnimDuration, 
				new TweenParms()
				.Prop("localPosition", Vector3.zero)
				.Ease(m_WhenSelectedZoomAnimEaseType)
				);
		}
		m_LastSelectedPrefab = go;

		GameObject go_parent = ggUtils.GetParent(go);

		// World-space target: the parent's current position moved back along camera forward.
		Vector3 newpos = go_parent.transform.position - m_CustomCamera.transform.forward * m_WhenSelectedZoomInCameraSpace;
		m_LastSelectedPrefabTweener = HOTween.To(go_parent.transform, m_WhenSelectedZoomAnimDuration, 
			new TweenParms()
			.Prop("position", newpos)
			.Ease(m_WhenSelectedZoomAnimEaseType)
			);

	}

	/// <summary>
	/// Gives the move script its duration, interpolation and one rotation step before Start runs;
	/// the debug flag replaces the selection delegate with a logger.
	/// </summary>
	void Awake()
	{
		m_MoveScript = GetComponent<ggMoveGameObject>();
		m_MoveScript.m_Duration = m_AnimationDuration;
		m_MoveScript.m_InterpolationType = m_AnimationDurationInterpolationType;
		m_MoveScript.m_EndRotationOffset = GetEndRotationOffset();

		if (m_DebugSelectedPrefabDelegate)
		{
			m_OnSelectedPrefabDelegate = TestOnSelectedPrefabDelegate;
		}
	}

	// Use this for initialization
	void Start ()
	{
		// HOTween is set up before SetCurrentlySelectedPrefab(0) starts the first zoom tween.
		HOTween.Init(true, true, true);

		float startAngle = 0;
		float rotationStepInDegrees = GetRotationStepInDegrees();
		m_InstancedGameObjects = new List<GameObject>(m_Prefabs.Count);
		for(int i=0; i<m_Prefabs.Count; i++)
		{
			GameObject go = Instantiate(m_Prefabs[i]) as GameObject;
			m_InstancedGameObjects.Add(go);
			go.name = i.ToString() + "_" + go.name;
			// Degrees to radians through 1/180. With radius d, angle 0 gives rad = PI, so the item
			// sits at (0, 0, -d); with four prefabs, angle 90 gives (d, 0, 0).
			float rad = Mathf.PI * 0.00555555555555555555f * (180f - startAngle);
			float px = m_DistanceFromOrigin * Mathf.Sin(rad);
			float pz = m_DistanceFromOrigin * Mathf.Cos(rad);
			Vector3 newpos = new Vector3(px, 0f, pz);
			// The instance has no parent yet, so this is a world position; reparenting on the next
			// line keeps it.
			go.transform.localPosition = newpos;
			go.transform.parent = transform;
			startAngle += rotationStepInDegrees;

			if (m_MenuType == MenuType.Trains)
			{
				Train train = go.GetComponent<Train>();
				train.m_Abilities.Clear();
				train.m_Powers.Clear();
				train.SetSkipUpdate(true);
				train.DebugDisplay = false;
				ggUtils.EnableColliders(go, false);
			}
			if (m_NoParticleEffects)
			{
				ParticleSystem[] pslist = go.transform.GetComponentsInChildren<ParticleSystem>();
				foreach(ParticleSystem ps in pslist)
				{
					Destroy(ps.gameObject);
				}
			}


			ggUtils.SetLayer(go, gameObject.layer);

			// The new pivot sits at local zero and the instance keeps its circle offset inside it,
			// so a zoom moves only the pivot.
			GameObject newpivot = new GameObject(go.name + "_pivot");
			newpivot.transform.parent = go.transform.parent;
			go.transform.parent = newpivot.transform;
			newpivot.transform.localPosition = Vector3.zero;
			newpivot.transform.localRotation = Quaternion.identity;

			if (m_InstanceYOrientation != 0f)
			{
				// The instance needs a direct child with this name, or FindChild returns null and
				// this line throws.
				GameObject pivot_go = newpivot.transform.GetChild(0).FindChild(m_InstancePivotName).gameObject;
				pivot_go.transform.localRotation = Quaternion.AngleAxis(m_InstanceYOrientation, Vector3.up);
			}



		}

		// When no camera is set, Camera.main is also stored in m_CustomCamera so Update and the
		// zoom use it.
		GameObject pivot = new GameObject(gameObject.name + "_pivot");
		if (m_CustomCamera == null)
		{
			m_CustomCamera = Camera.main;
			pivot.transform.parent = Camera.main.transform;
		}
		else
		{
			pivot.transform.parent = m_CustomCamera.transform;
		}
		transform.parent = pivot.transform;
		pivot.transform.localPosition = m_PositionInCameraSpace;
		// The Y rotation applies first, then the tilt about Vector3.left.
		pivot.transform.localRotation = Quaternion.AngleAxis(m_InitialXRotation, Vector3.left) * Quaternion.AngleAxis(m_InitialYRotation, Vector3.up);
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;

		if (m_OnGameObjectsInstancedDelegate != null)
		{
			m_OnGameObjectsInstancedDelegate();
		}
		// The first selection fires the delegate at once, with no wait for a move.
		SetCurrentlySelectedPrefab(0);
		CallSelectedPrefabDelegate();
	}

	/// <summary>
	/// While set, Update neither turns the instances nor reads swipes.
	/// </summary>
	bool	m_SkipUpdate = false;
	public void SetSkipUpdate(bool b)
	{
		m_SkipUpdate = b;
	}

	// Update is called once per frame
	void Update ()
	{
		if (m_SkipUpdate)
		{
			return;
		}

		foreach(GameObject go in m_InstancedGameObjects)
		{
			go.transform.LookAt(m_CustomCamera.transform, m_CustomCamera.transform.up);
		}

		// Swipes are ignored while the ring is rotating, so a new step cannot start mid-move.
		if (m_MoveScript.m_Animate == true)
		{
			return;
		}

		CheckSwipe();
	}

	Vector2 touchMechanicSwipeStartPos;
	bool IsOutsideSwipArea(Vector2 screenSpaceTouchPos)
	{
		return (m_SwipeTouchAreaInScreenPct.Contains(screenSpaceTouchPos) == false);
	}

	/// <summary>
	/// Began stores the start point; only an Ended touch inside the rect is evaluated, using
	/// horizontal distance alone. Example: start (0.6, 0.7), end (0.8, 0.75) gives delta (0.2, 0),
	/// which passes 0.1 and normalizes to x = 1; with inversion x becomes -1 and the next item is
	/// shown, without it the previous one.
	/// </summary>
	void CheckSwipe()
	{

		if (ggTouchManager.IsTouchValid(0) == false)
		{
			return;
		}
		TouchPhase ePhase = ggTouchManager.GetTouchPhase(0);
		if (ePhase == TouchPhase.Canceled)
		{
			return;
		}

		Vector2 currSpaceTouchPos = ggTouchManager.GetTouchPos(0);
		Vector2 currScreenSpaceTouchPos = InputLogic.ComputeInScreenSpace(currSpaceTouchPos);

		if (ePhase == TouchPhase.Began)
		{
			touchMechanicSwipeStartPos = currScreenSpaceTouchPos;
			return;
		}

		if (ePhase != TouchPhase.Ended)
		{
			return;
		}

		if (IsOutsideSwipArea(currScreenSpaceTouchPos) == true)
		{
			if (m_DebugSwipe == true)
			{
				Debug.Log(currScreenSpaceTouchPos + " is outside " + m_MenuType + " " + m_SwipeTouchAreaInScreenPct);
			}
			return;
		}

		if (m_DebugSwipe == true)
		{
			Debug.Log(currScreenSpaceTouchPos + " is inside " + m_MenuType + " " + m_SwipeTouchAreaInScreenPct);
		}

		Vector2 currPos = InputLogic.ComputeInScreenSpace(currSpaceTouchPos);
		Vector2 m_TouchMechanicDeltaTouchFrameCount = currPos - touchMechanicSwipeStartPos;
		m_TouchMechanicDeltaTouchFrameCount.y = 0;
		if (m_TouchMechanicDeltaTouchFrameCount.magnitude < m_SwipeMinimumMagnitude)
		{
			return;
		}
		m_TouchMechanicDeltaTouchFrameCount.Normalize();
		if (m_InvertSwipe)
		{
			m_TouchMechanicDeltaTouchFrameCount.x = -m_TouchMechanicDeltaTouchFrameCount.x;
		}
		if (ePhase == TouchPhase.Ended)
		{
			if(m_TouchMechanicDeltaTouchFrameCount.x < 0.0f)
			{
				ShowNextPrefab();
				
			}
			else
			{
				ShowPreviousPrefab();
			}
			touchMechanicSwipeStartPos = currPos;
		}
	}

	/// <summary>
	/// Handles one step out of range: -1 wraps to Count-1 and Count wraps to 0. It then zooms the
	/// new selection.
	/// </summary>
	void SetCurrentlySelectedPrefab(int i)
	{
		m_CurrentlySelectedPrefab = i;
		if (m_CurrentlySelectedPrefab < 0)
		{
			m_CurrentlySelectedPrefab = m_Prefabs.Count - 1;
		}
		if (m_CurrentlySelectedPrefab == m_Prefabs.Count)
		{
			m_CurrentlySelectedPrefab = 0;
		}

		GameObject go = m_InstancedGameObjects[m_CurrentlySelectedPrefab];
		ZoomSelectedPrefabTowardsCamera(go);
	}

	/// <summary>
	/// Waits the move script's MultipliedDuration so the delegate fires after the rotation ends.
	/// </summary>
	IEnumerator CallSelectedPrefabDelegateCo()
	{
		yield return new WaitForSeconds(m_MoveScript.MultipliedDuration);
		CallSelectedPrefabDelegate();
	}

	void CallSelectedPrefabDelegate()
	{
		if (m_OnSelectedPrefabDelegate != null)
		{
			GameObject go = m_InstancedGameObjects[m_CurrentlySelectedPrefab];
			m_OnSelectedPrefabDelegate(m_CurrentlySelectedPrefab, go);
		}
	}

	public void ShowNextPrefab()
	{
		ShowPrefab(true);
		StartCoroutine(CallSelectedPrefabDelegateCo());
	}
	
	public void ShowPreviousPrefab()
	{
		ShowPrefab(false);
		StartCoroutine(CallSelectedPrefabDelegateCo());
	}

	/// <summary>
	/// The index step and the rotation sign must match: next uses +step, previous uses -step.
	/// InitPlay runs before FNC_Play.
	/// </summary>
	void ShowPrefab(bool next)
	{
		if (next == true)
		{
			SetCurrentlySelectedPrefab(m_CurrentlySelectedPrefab + 1);
			m_MoveScript.m_EndRotationOffset = GetEndRotationOffset();
		}
		else
		{
			SetCurrentlySelectedPrefab(m_CurrentlySelectedPrefab - 1);
			m_MoveScript.m_EndRotationOffset = -GetEndRotationOffset();
		}
		m_MoveScript.InitPlay();
		m_MoveScript.FNC_Play();

	}
	

}
