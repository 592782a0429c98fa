// Part of the Unity engine stand-in: audio sources, clips and the listener. Nothing is heard; what plays, and for how long, is kept.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public float length { get; internal set; }
	}

	public sealed class AudioSource : Behaviour
	{
		bool m_Playing;
		List<float> m_OneShotsLeft = new List<float>();

		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public float minDistance = 1f;
		float m_Time;

		public bool isPlaying { get { return m_Playing || m_OneShotsLeft.Count > 0; } }

		public void Play()
		{
			if (clip == null) return;
			m_Time = 0f;
			m_Playing = true;
		}
		public void Stop() { m_Playing = false; m_Time = 0f; m_OneShotsLeft.Clear(); }
		public void PlayOneShot(AudioClip clip, float volumeScale) { if (clip != null) m_OneShotsLeft.Add(clip.length); }

		// A new object at position plays the clip and is destroyed when the clip ends.
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { PlayClipAtPoint(clip, position, 1f); }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			if (clip == null) return;
			GameObject go = new GameObject("One shot audio");
			go.transform.position = position;
			AudioSource s = go.AddComponent<AudioSource>();
			s.clip = clip; s.volume = volume;
			s.Play();
			Object.Destroy(go, clip.length);
		}

		void Update()
		{
			float dt = Time.deltaTime;
			for (int i = m_OneShotsLeft.Count - 1; i >= 0; i--)
				if ((m_OneShotsLeft[i] -= dt) <= 0f) m_OneShotsLeft.RemoveAt(i);
			if (!m_Playing || clip == null) return;
			m_Time += dt;
			if (m_Time < clip.length) return;
			if (loop) m_Time = clip.length > 0f ? m_Time % clip.length : 0f;
			else { m_Playing = false; m_Time = 0f; }
		}
	}

	public sealed class AudioListener : Behaviour { }
}
