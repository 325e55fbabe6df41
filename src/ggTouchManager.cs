using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reads the touches (or, with no touch, the mouse as touch 0) once per frame and passes each
/// active touch to the registered delegates. Touch ids are the indices of Input.GetTouch. A touch
/// keeps its last phase and position after it ends, until a new touch takes its id.
/// </summary>
public static class ggTouchManager
{
	public delegate void ProcessTouchDelegate(int id, TouchPhase phase);

	/// <summary>
	/// Hidden per-frame driver: polls the input and calls the delegates each frame.
	/// </summary>
	class Driver : MonoBehaviour
	{
		void Update()
		{
			DispatchTouches();
		}
	}

	static Driver s_Driver;
	static int s_LastPolledFrame = -1;
	static List<ggTouchItem> s_Touches = new List<ggTouchItem>();
	static int s_ActiveCount;
	static Vector2 s_LastMousePosition;
	static List<ProcessTouchDelegate> s_ProcessTouchDelegates = new List<ProcessTouchDelegate>();

	/// <summary>
	/// Number of touches active this frame, the Ended one included.
	/// </summary>
	public static uint touchCount
	{
		get
		{
			Poll();
			return (uint)s_ActiveCount;
		}
	}

	public static void AddProcessTouchDelegate(ProcessTouchDelegate dlg)
	{
		Poll();
		s_ProcessTouchDelegates.Add(dlg);
	}

	/// <summary>
	/// Removes dlg or an equal delegate (same target and method); safe from inside a delegate call.
	/// </summary>
	public static void RemoveProcessTouchDelegate(ProcessTouchDelegate dlg)
	{
		Poll();
		s_ProcessTouchDelegates.Remove(dlg);
	}

	/// <summary>
	/// True while the touch is active this frame.
	/// </summary>
	public static bool IsTouchValid(int id)
	{
		Poll();
		return id >= 0 && id < s_ActiveCount;
	}

	/// <summary>
	/// The touch's phase, or its last phase once it is gone; Canceled for a touch never seen.
	/// </summary>
	public static TouchPhase GetTouchPhase(int id)
	{
		Poll();
		if (!IsKnown(id))
		{
			return TouchPhase.Canceled;
		}
		return s_Touches[id].phase;
	}

	/// <summary>
	/// Screen position in pixels, or the last one once the touch is gone.
	/// </summary>
	public static Vector2 GetTouchPos(int id)
	{
		Poll();
		if (!IsKnown(id))
		{
			return Vector2.zero;
		}
		return s_Touches[id].position;
	}

	/// <summary>
	/// False when the touch is not active this frame; pos is then its last position.
	/// </summary>
	public static bool GetTouchPos(int id, out Vector2 pos)
	{
		pos = GetTouchPos(id);
		return IsTouchValid(id);
	}

	/// <summary>
	/// Movement in pixels since the last frame. False when the touch is not active this frame.
	/// </summary>
	public static bool GetTouchDeltaPos(int id, out Vector2 delta)
	{
		Poll();
		delta = IsKnown(id) ? s_Touches[id].deltaPosition : Vector2.zero;
		return IsTouchValid(id);
	}

	/// <summary>
	/// True when the touch is active in the given phase and lies in the texture's screen rect.
	/// </summary>
	public static bool TouchedGUITexture(int id, TouchPhase phase, GUITexture tex)
	{
		if (!IsTouchValid(id) || GetTouchPhase(id) != phase)
		{
			return false;
		}
		return tex.GetScreenRect().Contains(GetTouchPos(id));
	}

	/// <summary>
	/// True when the ray from the main camera through the touch's (last) position hits the collider.
	/// </summary>
	public static bool TouchedCollider(int id, Collider collider)
	{
		Poll();
		if (!IsKnown(id) || collider == null || Camera.main == null)
		{
			return false;
		}
		Vector2 pos = s_Touches[id].position;
		Ray ray = Camera.main.ScreenPointToRay(new Vector3(pos.x, pos.y, 0.0f));
		RaycastHit hit;
		return collider.Raycast(ray, out hit, float.MaxValue);
	}

	static bool IsKnown(int id)
	{
		return id >= 0 && id < s_Touches.Count;
	}

	/// <summary>
	/// Makes sure the driver exists (again after it was destroyed, which forgets the old state),
	/// then reads the input once per frame.
	/// </summary>
	static void Poll()
	{
		if (s_Driver == null)
		{
			s_Touches.Clear();
			s_ActiveCount = 0;
			s_LastPolledFrame = -1;
			s_ProcessTouchDelegates.Clear();

			GameObject go = new GameObject("ggTouchManager");
			Object.DontDestroyOnLoad(go);
			s_Driver = go.AddComponent<Driver>();
		}

		if (s_LastPolledFrame == Time.frameCount)
		{
			return;
		}
		s_LastPolledFrame = Time.frameCount;

		Vector3 mousePos3 = Input.mousePosition;
		Vector2 mousePos = new Vector2(mousePos3.x, mousePos3.y);

		int count = Input.touchCount;
		if (count > 0)
		{
			for (int i = 0; i < count; i++)
			{
				Touch touch = Input.GetTouch(i);
				ggTouchItem item;
				item.position = touch.position;
				item.deltaPosition = touch.deltaPosition;
				item.phase = touch.phase;
				SetTouch(i, item);
			}
			s_ActiveCount = count;
		}
		else if (Input.GetMouseButtonDown(0) || Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
		{
			ggTouchItem item;
			item.position = mousePos;
			if (Input.GetMouseButtonDown(0))
			{
				item.deltaPosition = Vector2.zero;
				item.phase = TouchPhase.Began;
			}
			else
			{
				item.deltaPosition = mousePos - s_LastMousePosition;
				if (Input.GetMouseButtonUp(0))
				{
					item.phase = TouchPhase.Ended;
				}
				else
				{
					item.phase = (item.deltaPosition == Vector2.zero) ? TouchPhase.Stationary : TouchPhase.Moved;
				}
			}
			SetTouch(0, item);
			s_ActiveCount = 1;
		}
		else
		{
			s_ActiveCount = 0;
		}
		s_LastMousePosition = mousePos;
	}

	static void SetTouch(int id, ggTouchItem item)
	{
		while (s_Touches.Count <= id)
		{
			s_Touches.Add(new ggTouchItem());
		}
		s_Touches[id] = item;
	}

	/// <summary>
	/// Calls every delegate for each active touch. The list is copied first, so delegates can
	/// remove themselves; one removed meanwhile is not called, and one whose object was destroyed
	/// is dropped.
	/// </summary>
	static void DispatchTouches()
	{
		Poll();
		for (int id = 0; id < s_ActiveCount; id++)
		{
			TouchPhase phase = s_Touches[id].phase;
			List<ProcessTouchDelegate> copy = new List<ProcessTouchDelegate>(s_ProcessTouchDelegates);
			foreach (ProcessTouchDelegate dlg in copy)
			{
				if (!s_ProcessTouchDelegates.Contains(dlg))
				{
					continue;
				}
				Object target = dlg.Target as Object;
				if (dlg.Target is Object && target == null)
				{
					s_ProcessTouchDelegates.Remove(dlg);
					continue;
				}
				dlg(id, phase);
			}
		}
	}
}
