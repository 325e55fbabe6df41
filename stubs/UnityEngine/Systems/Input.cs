// Stand-in for the game engine's Input, Touch, TouchPhase and KeyCode (UnityEngine), for running the game's scripts without the engine.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position { get; internal set; }
		public Vector2 deltaPosition { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
		Menu = 319,
		Mouse0 = 323, Mouse1, Mouse2,
	}

	public static class Input
	{
		enum FedKind { Down, Move, Up }

		struct FedEvent
		{
			public FedKind Kind;
			public Vector2 Pos;
		}

		static readonly List<FedEvent> s_Fed = new List<FedEvent>();
		static readonly List<KeyCode> s_FedKeys = new List<KeyCode>();
		static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_KeysHeld = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_KeysUp = new HashSet<KeyCode>();
		static bool s_TouchActive;
		static Touch s_Touch;
		static Vector3 s_MousePosition;

		internal static void FeedTouch(int kind, Vector2 pos)
		{
			s_Fed.Add(new FedEvent { Kind = (FedKind)kind, Pos = pos });
		}

		internal static void FeedKey(KeyCode k)
		{
			s_FedKeys.Add(k);
		}

		// Moves the fed input to this frame's phases: at most one touch begin or end per frame.
		internal static void BeginFrame()
		{
			if (s_TouchActive && (s_Touch.phase == TouchPhase.Ended || s_Touch.phase == TouchPhase.Canceled))
				s_TouchActive = false;
			Vector2 prevPos = s_Touch.position;
			bool moved = false, changed = false;
			int used = 0;
			Touch t = s_Touch;
			foreach (FedEvent e in s_Fed)
			{
				if (changed)
					break;
				used++;
				if (e.Kind == FedKind.Down && !s_TouchActive)
				{
					s_TouchActive = true;
					changed = true;
					t = new Touch { position = e.Pos, phase = TouchPhase.Began };
					prevPos = e.Pos;
				}
				else if (e.Kind == FedKind.Up)
				{
					if (s_TouchActive)
					{
						t.phase = TouchPhase.Ended;
						changed = true;
					}
				}
				else
				{
					if (s_TouchActive)
						moved |= t.position != e.Pos;
					t.position = e.Pos;
				}
				s_MousePosition = new Vector3(t.position.x, t.position.y, 0f);
			}
			s_Fed.RemoveRange(0, used);
			if (s_TouchActive && !changed)
				t.phase = moved ? TouchPhase.Moved : TouchPhase.Stationary;
			t.deltaPosition = t.position - prevPos;
			s_Touch = t;

			s_KeysUp.Clear();
			foreach (KeyCode k in s_KeysDown)
			{
				s_KeysHeld.Remove(k);
				s_KeysUp.Add(k);
			}
			s_KeysDown.Clear();
			for (int i = 0; i < s_FedKeys.Count; )
			{
				KeyCode k = s_FedKeys[i];
				if (s_KeysUp.Contains(k) || s_KeysDown.Contains(k))
				{
					i++;
					continue;
				}
				s_KeysDown.Add(k);
				s_KeysHeld.Add(k);
				s_FedKeys.RemoveAt(i);
			}
		}

		internal static void EndFrame()
		{
		}

		internal static void ResetState()
		{
			s_Fed.Clear();
			s_FedKeys.Clear();
			s_KeysDown.Clear();
			s_KeysHeld.Clear();
			s_KeysUp.Clear();
			s_TouchActive = false;
			s_Touch = new Touch();
			s_MousePosition = Vector3.zero;
		}

		// Touch 0 when it ended this frame (for GUI.Button), else false.
		internal static bool TouchEndedThisFrame(out Vector2 pos)
		{
			pos = s_Touch.position;
			return s_TouchActive && s_Touch.phase == TouchPhase.Ended;
		}

		public static int touchCount { get { return s_TouchActive ? 1 : 0; } }

		public static Touch GetTouch(int index)
		{
			if (index != 0 || !s_TouchActive)
				throw new System.ArgumentException("Index out of bounds.");
			return s_Touch;
		}

		public static Vector3 mousePosition { get { return s_MousePosition; } }

		public static bool GetMouseButton(int button)
		{
			// Only button 0 can be down, driven by touch 0, so buttons 1 and 2 always give false,
			// unlike Unity, which reads each real mouse button.
			return button == 0 && s_TouchActive && s_Touch.phase != TouchPhase.Ended && s_Touch.phase != TouchPhase.Canceled;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && s_TouchActive && s_Touch.phase == TouchPhase.Began;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && s_TouchActive && s_Touch.phase == TouchPhase.Ended;
		}

		/// <summary>
		/// Only keys fed through the host count, so Mouse0 to Mouse2 stay false even while touch 0
		/// is down, unlike Unity, where they follow the mouse buttons.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) { return s_KeysDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_KeysUp.Contains(key); }
	}
}
