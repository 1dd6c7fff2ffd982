// Stand-in for Unity's engine (UnityEngine, UnityEngine.Audio): clips, audio sources and mixers.
// Nothing is heard: sources hold their settings and playing state, and every clip played is
// listed in AudioSource.Played for the start to print.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A silent clip: a name and a length in seconds (0 unless the start sets it).</summary>
	public class AudioClip : Object
	{
		public float length { get; set; }
	}

	public class AudioSource : Behaviour
	{
		/// <summary>The names of the clips played (Play and PlayOneShot), in order; the start reads and clears it.</summary>
		public static List<string> Played = new List<string>();

		static AudioSource() { Engine.ResetHooks += () => Played.Clear(); }

		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool playOnAwake = true;

		[NonSerialized] bool m_Playing;
		[NonSerialized] float m_StartedAt;

		/// <summary>From Play until Stop; a clip that does not loop also ends once its length has passed
		/// (one of length 0 at the next frame).</summary>
		public bool isPlaying
		{
			get
			{
				if (!m_Playing || clip == null) return false;
				if (loop) return true;
				float elapsed = Time.unscaledTime - m_StartedAt;
				return elapsed <= 0f || elapsed < clip.length;
			}
		}

		public void Play()
		{
			if (clip == null) return;
			m_Playing = true;
			m_StartedAt = Time.unscaledTime;
			Played.Add(clip.name);
		}

		public void PlayOneShot(AudioClip clip)
		{
			if (clip == null) return;
			Played.Add(clip.name);
		}

		public void Stop() { m_Playing = false; }

		/// <summary>Plays the clip on a new object at the position, destroyed once the clip has played.</summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			GameObject go = new GameObject("One shot audio");
			go.transform.position = position;
			AudioSource source = go.AddComponent<AudioSource>();
			source.clip = clip;
			source.Play();
			Object.Destroy(go, clip.length);
		}
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		[NonSerialized] Dictionary<string, AudioMixerSnapshot> m_Snapshots;

		/// <summary>The snapshots of the last TransitionToSnapshots.</summary>
		public AudioMixerSnapshot[] CurrentSnapshots { get; private set; }

		/// <summary>The snapshot of that name (the same one each time).</summary>
		public AudioMixerSnapshot FindSnapshot(string name)
		{
			// An unknown name gets a new snapshot here; Unity gives null.
			if (m_Snapshots == null) m_Snapshots = new Dictionary<string, AudioMixerSnapshot>();
			AudioMixerSnapshot s;
			if (!m_Snapshots.TryGetValue(name, out s))
				m_Snapshots[name] = s = new AudioMixerSnapshot { name = name };
			return s;
		}

		public void TransitionToSnapshots(AudioMixerSnapshot[] snapshots, float[] weights, float timeToReach)
		{
			// Weights and timeToReach are ignored here; Unity blends over that time.
			CurrentSnapshots = (AudioMixerSnapshot[])snapshots.Clone();
		}
	}

	public class AudioMixerGroup : Object
	{
		AudioMixer m_Mixer;

		/// <summary>The mixer this group belongs to (a new one unless the start set it).</summary>
		public AudioMixer audioMixer
		{
			get { if (ReferenceEquals(m_Mixer, null)) m_Mixer = new AudioMixer { name = name }; return m_Mixer; }
			set { m_Mixer = value; }
		}
	}

	public class AudioMixerSnapshot : Object { }
}
