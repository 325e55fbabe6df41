// Stand-in for the game engine's player loop (UnityEngine): the host's input feeding and GUI record, for running the game's scripts without the engine.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class GuiControl
	{
		public string Kind;
		public string Text;
		public Rect Rect;

		public override string ToString() { return Kind + " \"" + Text + "\" " + Rect; }
	}

	public static partial class EngineHost
	{
		// Screen pixels, origin bottom-left. Touch 0 begins on the next frame.
		public static void TouchDown(Vector2 screenPos) { Input.FeedTouch(0, screenPos); }
		public static void TouchMove(Vector2 screenPos) { Input.FeedTouch(1, screenPos); }
		public static void TouchUp() { Input.FeedTouch(2, Vector2.zero); }

		// Down on the next frame, up the frame after.
		public static void PressKey(KeyCode k) { Input.FeedKey(k); }

		// Blocks (wall clock, at most the given seconds) until every WWW sent so far has its answer, so that a host
		// running frames faster than real time still sees replies arrive within a frame, the same on every run.
		public static void WaitForRequests(double seconds)
		{
			Task[] pending;
			lock (WWW.s_InFlight)
			{
				WWW.s_InFlight.RemoveAll(t => t.IsCompleted);
				pending = WWW.s_InFlight.ToArray();
			}
			if (pending.Length > 0)
				Task.WaitAll(pending, TimeSpan.FromSeconds(seconds));
		}

		// The controls drawn in the last OnGUI pass (GUI coordinates, y down, after GUI.matrix).
		public static List<GuiControl> GuiControls = new List<GuiControl>();
	}
}
