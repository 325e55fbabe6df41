// Stand-in for the game engine's legacy animation (UnityEngine: Animation, AnimationState, AnimationClip), for running the game's scripts without the engine; state only, a clip plays for length/speed seconds of game time unless it loops.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2 }

	public enum AnimationBlendMode { Blend = 0, Additive = 1 }

	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public class AnimationClip : Object
	{
		// Settable so that a host can make a clip of a given length.
		public float length { get; set; }
		public WrapMode wrapMode;
	}

	// Its time runs from when it was last set, at its speed, while enabled; a Once clip stops and rewinds at its end.
	public class AnimationState
	{
		internal Animation m_Animation;
		AnimationClip m_Clip;
		bool m_Enabled;
		float m_Speed = 1f, m_BaseTime, m_Stamp;
		public string name;
		public WrapMode wrapMode;
		public AnimationBlendMode blendMode;
		public int layer;

		internal AnimationState() { }

		internal AnimationState(Animation owner, AnimationClip clip, string name)
		{
			m_Animation = owner;
			m_Clip = clip;
			this.name = name;
			wrapMode = clip.wrapMode != WrapMode.Default ? clip.wrapMode : owner.wrapMode;
		}

		public float length { get { return m_Clip != null ? m_Clip.length : 0f; } }

		float RawTime { get { return m_Enabled ? m_BaseTime + (Time.time - m_Stamp) * m_Speed : m_BaseTime; } }

		WrapMode EffectiveWrap
		{
			get
			{
				if (wrapMode != WrapMode.Default)
					return wrapMode;
				return m_Animation != null && m_Animation.wrapMode != WrapMode.Default ? m_Animation.wrapMode : WrapMode.Once;
			}
		}

		void Settle()
		{
			if (!m_Enabled || EffectiveWrap != WrapMode.Once)
				return;
			float t = RawTime;
			if ((m_Speed >= 0f && t >= length) || (m_Speed < 0f && t <= 0f))
			{
				m_Enabled = false;
				m_BaseTime = 0f;
			}
		}

		public bool enabled
		{
			get { Settle(); return m_Enabled; }
			set
			{
				Settle();
				if (value == m_Enabled)
					return;
				m_BaseTime = RawTime;
				m_Stamp = Time.time;
				m_Enabled = value;
			}
		}

		public float time
		{
			get { Settle(); return RawTime; }
			set { Settle(); m_BaseTime = value; m_Stamp = Time.time; }
		}

		public float speed
		{
			get { return m_Speed; }
			set { Settle(); m_BaseTime = RawTime; m_Stamp = Time.time; m_Speed = value; }
		}
	}

	public class Animation : Behaviour
	{
		AnimationClip m_Clip;
		WrapMode m_WrapMode;
		List<AnimationState> m_States = new List<AnimationState>();

		// The default clip; setting it adds its state if missing.
		public AnimationClip clip
		{
			get { return m_Clip; }
			set
			{
				m_Clip = value;
				if (value != null && this[value.name] == null)
					AddClip(value, value.name);
			}
		}

		// Sets every state's wrap mode too, as the engine does.
		public WrapMode wrapMode
		{
			get { return m_WrapMode; }
			set
			{
				m_WrapMode = value;
				foreach (AnimationState s in m_States)
					s.wrapMode = value;
			}
		}

		public AnimationState this[string name]
		{
			get { return m_States.Find(s => s.name == name); }
		}

		public bool IsPlaying(string name)
		{
			AnimationState s = this[name];
			return s != null && s.enabled;
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			m_States.RemoveAll(s => s.name == newName);
			m_States.Add(new AnimationState(this, clip, newName));
		}

		public bool Play() { return Play(PlayMode.StopSameLayer); }

		public bool Play(PlayMode mode)
		{
			return m_Clip != null && Play(m_Clip.name, mode);
		}

		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }

		// Stops the others (of its layer), and starts it from the beginning unless it is already playing.
		public bool Play(string animation, PlayMode mode)
		{
			AnimationState state = this[animation];
			if (state == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (AnimationState s in m_States)
				if (s != state && (mode == PlayMode.StopAll || s.layer == state.layer))
					StopState(s);
			Start(state);
			return true;
		}

		public void Blend(string animation) { Blend(animation, 1f, 0.3f); }
		public void Blend(string animation, float targetWeight) { Blend(animation, targetWeight, 0.3f); }

		public void Blend(string animation, float targetWeight, float fadeLength)
		{
			AnimationState state = this[animation];
			if (state != null)
				Start(state);
		}

		static void Start(AnimationState state)
		{
			if (!state.enabled)
				state.time = 0f;
			state.enabled = true;
		}

		static void StopState(AnimationState s)
		{
			s.enabled = false;
			s.time = 0f;
		}

		public void Rewind(string name)
		{
			AnimationState s = this[name];
			if (s != null)
				s.time = 0f;
		}

		public void Stop()
		{
			foreach (AnimationState s in m_States)
				StopState(s);
		}

		public void Stop(string name)
		{
			AnimationState s = this[name];
			if (s != null)
				StopState(s);
		}
	}
}
