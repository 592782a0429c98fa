// Part of the Unity engine stand-in (UnityEngine.ParticleSystem): nothing is drawn; the emission time is kept and advanced by the frame loop.
namespace UnityEngine
{
	public sealed class ParticleSystem : Behaviour
	{
		float m_Time;
		bool m_Alive;

		public float duration = 5f;
		public float startLifetime = 5f;
		// The game's effects are one-shots whose callers wait for their end.
		public bool loop;

		// True once emission (duration) has ended and the last particles have lived out their lifetime.
		public bool isStopped { get { return !m_Alive; } }

		public void Play() { if (!m_Alive || m_Time >= duration) m_Time = 0f; m_Alive = true; }

		// Plays on awake, as Unity's default.
		void Start() { Play(); }

		void Update()
		{
			if (!m_Alive) return;
			m_Time += Time.deltaTime;
			if (loop) { if (m_Time >= duration) m_Time -= duration; }
			else if (m_Time >= duration + startLifetime) m_Alive = false;
		}
	}
}
