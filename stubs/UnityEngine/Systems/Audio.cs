// Stand-in for the game engine's sound (UnityEngine: AudioClip, AudioSource), for running the game's scripts without the engine; state only, a clip plays for its length of game time.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public int samples { get; private set; }
		public int frequency { get; private set; }
		public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

		// A silent clip of lengthSamples / frequency seconds.
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		bool m_Playing, m_Paused;
		float m_StartTime, m_PausedAt, m_OneShotEnd = -1f;

		float Rate { get { return pitch > 0f ? pitch : 1f; } }
		float Elapsed { get { return (Time.time - m_StartTime) * Rate; } }
		bool ClipPlaying { get { return m_Playing && clip != null && (loop || Elapsed < clip.length); } }

		// Seconds into the clip.
		public float time
		{
			get
			{
				if (m_Paused)
					return m_PausedAt;
				if (!ClipPlaying)
					return 0f;
				float t = Elapsed;
				return loop && clip.length > 0f ? t % clip.length : t;
			}
			set
			{
				m_PausedAt = value;
				m_StartTime = Time.time - value / Rate;
			}
		}

		public void Play()
		{
			if (m_Paused)
				m_StartTime = Time.time - m_PausedAt / Rate;
			else
				m_StartTime = Time.time;
			m_Playing = true;
			m_Paused = false;
		}

		public void Pause()
		{
			if (!ClipPlaying)
				return;
			m_PausedAt = time;
			m_Paused = true;
			m_Playing = false;
		}

		public void Stop()
		{
			m_Playing = false;
			m_Paused = false;
			m_OneShotEnd = -1f;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip != null)
				m_OneShotEnd = Mathf.Max(m_OneShotEnd, Time.time + clip.length / Rate);
		}

		// As the engine does: a temporary "One shot audio" object that is destroyed when the clip ends.
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			if (clip == null)
				return;
			GameObject go = new GameObject("One shot audio");
			go.transform.position = position;
			AudioSource source = go.AddComponent<AudioSource>();
			source.clip = clip;
			source.volume = volume;
			source.Play();
			Destroy(go, clip.length);
		}
	}
}
