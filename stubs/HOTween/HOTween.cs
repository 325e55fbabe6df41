// Stand-in for the HOTween tweening library (Holoville.HOTween): tweens run each frame from a hidden driver object.
using System.Collections.Generic;
using UnityEngine;

namespace Holoville.HOTween.Core
{
	// The library's Core namespace; the game only imports it.
	internal static class CoreNamespace { }
}

namespace Holoville.HOTween
{
	public static class HOTween
	{
		internal static readonly List<ABSTweenComponent> s_Tweens = new List<ABSTweenComponent>();
		static HOTweenDriver s_Driver;
		static bool s_HadDriver;
		static bool s_Overwrite;

		// permanentInstance, renameInstanceToCountTweens, allowOverwriteManager.
		public static void Init(bool permanentInstance, bool renameInstanceToCountTweens, bool allowOverwriteManager)
		{
			s_Overwrite = allowOverwriteManager;
			EnsureDriver();
		}

		public static Tweener To(object target, float duration, TweenParms parms)
		{
			EnsureDriver();
			Tweener t = new Tweener(target, duration, parms);
			if (s_Overwrite)
				Overwrite(t);
			s_Tweens.Add(t);
			return t;
		}

		// Returns the number of tweens killed; null kills nothing.
		public static int Kill(Tweener tweener)
		{
			if (tweener == null || tweener.m_Killed)
				return 0;
			tweener.m_Killed = true;
			s_Tweens.Remove(tweener);
			return 1;
		}

		// A newer tween takes over the same member of the same target from the running ones.
		static void Overwrite(Tweener t)
		{
			foreach (ABSTweenComponent c in s_Tweens.ToArray())
			{
				Tweener old = c as Tweener;
				if (old == null || !ReferenceEquals(old.m_Target, t.m_Target))
					continue;
				old.m_Props.RemoveAll(p => t.m_Props.Exists(n => n.Name == p.Name));
				if (old.m_Props.Count == 0)
					Kill(old);
			}
		}

		static void EnsureDriver()
		{
			if (s_Driver != null)
				return;
			if (s_HadDriver)
				s_Tweens.Clear(); // the engine was reset: the old tweens' targets are gone
			s_HadDriver = true;
			GameObject go = new GameObject("HOTween");
			Object.DontDestroyOnLoad(go);
			s_Driver = go.AddComponent<HOTweenDriver>();
		}

		internal static void Update(float dt)
		{
			foreach (ABSTweenComponent c in s_Tweens.ToArray())
			{
				if (c.m_Killed)
					continue;
				if (c.Advance(dt))
				{
					c.m_Killed = true;
					s_Tweens.Remove(c);
				}
			}
		}
	}

	internal class HOTweenDriver : MonoBehaviour
	{
		void Update()
		{
			HOTween.Update(Time.deltaTime);
		}
	}
}
