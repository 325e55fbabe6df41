// Stand-in for the game engine's ParticleSystem (UnityEngine), for running the game's scripts without the engine; state only, it plays for duration + startLifetime of game time unless it loops.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public float duration = 5f;
		public float startLifetime = 5f;
		public bool loop = true;
		bool m_Playing;
		float m_StartTime;

		public bool isPlaying
		{
			get { return m_Playing && (loop || Time.time - m_StartTime < duration + startLifetime); }
		}

		public void Play() { Play(true); }

		public void Play(bool withChildren)
		{
			if (!isPlaying)
				m_StartTime = Time.time;
			m_Playing = true;
			if (withChildren)
				foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
					if (ps != this)
						ps.Play(false);
		}

		public void Stop() { Stop(true); }

		public void Stop(bool withChildren)
		{
			m_Playing = false;
			if (withChildren)
				foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
					if (ps != this)
						ps.Stop(false);
		}

		public void Clear() { }
	}
}
