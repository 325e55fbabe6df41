// Stand-in for the game engine's MonoBehaviour, coroutines and yield instructions (UnityEngine), part of the engine stand-in for running the game's scripts without the engine.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken, m_EnabledSent, m_Started, m_Deferred;

		// Runs synchronously up to the first yield, as the engine does.
		public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = EngineHost.SelectMethod(GetType(), methodName, value);
			IEnumerator routine = m == null ? null : m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null) as IEnumerator;
			if (routine == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return StartCoroutine(routine, methodName);
		}
		Coroutine StartCoroutine(IEnumerator routine, string methodName)
		{
			if (!m_GameObject.activeInHierarchy || m_Destroyed)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { m_Routine = routine, m_Owner = this, m_MethodName = methodName };
			EngineHost.s_Coroutines.Add(c);
			EngineHost.Step(c);
			return c;
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in EngineHost.s_Coroutines.ToArray())
				if (c.m_Owner == this && c.m_MethodName == methodName) EngineHost.Stop(c);
		}
		public void StopAllCoroutines() { EngineHost.StopCoroutines(this); }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator m_Routine;
		internal MonoBehaviour m_Owner;
		internal string m_MethodName;
		internal object m_Wait;
		internal int m_YieldFrame;
		internal long m_YieldTick;
		internal double m_WaitUntil;
		internal bool m_Done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public sealed class WaitForEndOfFrame : YieldInstruction { }
}
