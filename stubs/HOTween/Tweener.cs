// Stand-in for the HOTween tweening library's Tweener, TweenParms, Sequence and SequenceParms (Holoville.HOTween).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
	public abstract class ABSTweenComponent
	{
		internal bool m_Killed;
		internal bool isComplete;

		// Moves time on by dt; true when finished.
		internal abstract bool Advance(float dt);
		// Time left over past the end once finished.
		internal abstract float Overflow { get; }
	}

	/// <summary>
	/// Only Prop and Ease exist here, so this stub cannot express HOTween TweenParms settings such
	/// as delay, loops or completion callbacks.
	/// </summary>
	public class TweenParms
	{
		internal struct PropParm { public string Name; public object Value; public bool Relative; }
		internal readonly List<PropParm> m_Props = new List<PropParm>();
		internal EaseType m_Ease = EaseType.EaseOutQuad;

		public TweenParms Prop(string propName, object endVal) { return Prop(propName, endVal, false); }
		public TweenParms Prop(string propName, object endVal, bool isRelative)
		{
			m_Props.Add(new PropParm { Name = propName, Value = endVal, Relative = isRelative });
			return this;
		}
		public TweenParms Ease(EaseType easeType) { m_Ease = easeType; return this; }
	}

	public class Tweener : ABSTweenComponent
	{
		internal class Prop
		{
			public string Name;
			public object EndValue;
			public bool Relative;
			public PropertyInfo Property;
			public FieldInfo Field;
			public object From, To;
		}

		internal readonly object m_Target;
		internal readonly List<Prop> m_Props = new List<Prop>();
		internal readonly float m_Duration;
		readonly EaseType m_Ease;
		float m_Elapsed;
		bool m_Started;

		internal Tweener(object target, float duration, TweenParms parms)
		{
			m_Target = target;
			m_Duration = duration;
			m_Ease = parms.m_Ease;
			foreach (TweenParms.PropParm p in parms.m_Props)
			{
				Prop prop = new Prop { Name = p.Name, EndValue = p.Value, Relative = p.Relative };
				const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
				for (Type t = target == null ? null : target.GetType(); t != null && prop.Property == null && prop.Field == null; t = t.BaseType)
				{
					prop.Property = t.GetProperty(p.Name, flags | BindingFlags.DeclaredOnly);
					if (prop.Property == null)
						prop.Field = t.GetField(p.Name, flags | BindingFlags.DeclaredOnly);
				}
				if (prop.Property == null && prop.Field == null)
					Debug.LogWarning("HOTween: " + p.Name + " is not a member of " + target);
				else
					m_Props.Add(prop);
			}
		}

		internal override float Overflow { get { return m_Elapsed - m_Duration; } }

		internal override bool Advance(float dt)
		{
			UnityEngine.Object unityTarget = m_Target as UnityEngine.Object;
			if (m_Target == null || (ReferenceEquals(unityTarget, null) == false && unityTarget == null))
				return true;
			if (!m_Started)
			{
				m_Started = true;
				foreach (Prop p in m_Props)
				{
					p.From = Get(p);
					p.To = p.Relative ? Add(p.From, p.EndValue) : Convert(p.EndValue, p.From);
				}
			}
			m_Elapsed += dt;
			float t = m_Duration <= 0f ? 1f : Math.Min(1f, m_Elapsed / m_Duration);
			float e = Eased(m_Ease, t);
			foreach (Prop p in m_Props)
				Set(p, t >= 1f ? p.To : Interpolate(p.From, p.To, e));
			if (t >= 1f)
				isComplete = true;
			return isComplete;
		}

		object Get(Prop p) { return p.Property != null ? p.Property.GetValue(m_Target, null) : p.Field.GetValue(m_Target); }
		void Set(Prop p, object v)
		{
			if (p.Property != null)
				p.Property.SetValue(m_Target, v, null);
			else
				p.Field.SetValue(m_Target, v);
		}

		static object Convert(object value, object like)
		{
			if (like is float && !(value is float))
				return System.Convert.ToSingle(value);
			return value;
		}

		static object Add(object a, object b)
		{
			if (a is float) return (float)a + System.Convert.ToSingle(b);
			if (a is Vector3) return (Vector3)a + (Vector3)b;
			if (a is Quaternion) return (Quaternion)a * (Quaternion)b;
			if (a is Color) return (Color)a + (Color)b;
			return b;
		}

		static object Interpolate(object a, object b, float e)
		{
			if (a is float) return (float)a + ((float)b - (float)a) * e;
			if (a is Vector3) return (Vector3)a + ((Vector3)b - (Vector3)a) * e;
			if (a is Quaternion) return Quaternion.Slerp((Quaternion)a, (Quaternion)b, e);
			if (a is Color) return (Color)a + ((Color)b - (Color)a) * e;
			return e >= 1f ? b : a;
		}

		// Eased fraction for t in [0, 1]; eases the game does not use run linearly.
		static float Eased(EaseType ease, float t)
		{
			switch (ease)
			{
				case EaseType.EaseInQuad: return t * t;
				case EaseType.EaseOutQuad: return -t * (t - 2f);
				case EaseType.EaseInOutQuad: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
				case EaseType.EaseInSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
				case EaseType.EaseOutSine: return (float)Math.Sin(t * Math.PI / 2);
				case EaseType.EaseInOutSine: return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
				case EaseType.EaseOutBounce: return OutBounce(t);
				default: return t;
			}
		}

		static float OutBounce(float t)
		{
			if (t < 1f / 2.75f) return 7.5625f * t * t;
			if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
			if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
			t -= 2.625f / 2.75f;
			return 7.5625f * t * t + 0.984375f;
		}
	}

	/// <summary>
	/// SequenceParms is empty here, and the Sequence constructor ignores it, so a sequence never
	/// loops and never calls back. HOTween's SequenceParms carries loop and callback settings, and
	/// the sequence applies them.
	/// </summary>
	public class SequenceParms
	{
	}

	// Plays its tweens and intervals one after another, from Play() on.
	public class Sequence : ABSTweenComponent
	{
		readonly List<ABSTweenComponent> m_Items = new List<ABSTweenComponent>();
		readonly List<float> m_Intervals = new List<float>();
		int m_Index;
		float m_ItemElapsed;

		public Sequence(SequenceParms parms) { }

		// Returns the sequence's total duration so far, as the library does.
		public float Append(Tweener tweener)
		{
			HOTween.s_Tweens.Remove(tweener); // the sequence drives it now
			m_Items.Add(tweener);
			m_Intervals.Add(tweener.m_Duration);
			return Duration();
		}

		public float AppendInterval(float duration)
		{
			m_Items.Add(null);
			m_Intervals.Add(duration);
			return Duration();
		}

		float Duration()
		{
			float d = 0f;
			foreach (float i in m_Intervals) d += i;
			return d;
		}

		public void Play()
		{
			if (!HOTween.s_Tweens.Contains(this) && !isComplete)
				HOTween.s_Tweens.Add(this);
		}

		float m_Overflow;
		internal override float Overflow { get { return m_Overflow; } }

		internal override bool Advance(float dt)
		{
			while (m_Index < m_Items.Count)
			{
				ABSTweenComponent item = m_Items[m_Index];
				if (item == null)
				{
					float left = m_Intervals[m_Index] - m_ItemElapsed;
					if (dt < left)
					{
						m_ItemElapsed += dt;
						return false;
					}
					dt -= left;
				}
				else if (!item.m_Killed)
				{
					if (!item.Advance(dt))
						return false;
					dt = Math.Max(0f, item.Overflow);
				}
				m_Index++;
				m_ItemElapsed = 0f;
			}
			m_Overflow = dt;
			isComplete = true;
			return true;
		}
	}
}
