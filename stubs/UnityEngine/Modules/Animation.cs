// Part of the Unity engine stand-in: legacy animation. Nothing moves on screen; which clip plays, its time and its end are kept, advanced by the frame loop.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }

	public sealed class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode;
	}

	// Serializable so that a copied Animation gets its own states.
	[System.Serializable]
	public sealed class AnimationState
	{
		List<Transform> m_Mixing = new List<Transform>();

		public string name;
		public AnimationClip clip;
		public bool enabled;
		public float weight;
		public float speed = 1f;
		public float time;
		public int layer;
		public WrapMode wrapMode;

		public float length { get { return clip != null ? clip.length : 0f; } }
		public float normalizedTime { get { return length > 0f ? time / length : 0f; } set { time = value * length; } }

		public void AddMixingTransform(Transform mix) { if (!m_Mixing.Contains(mix)) m_Mixing.Add(mix); }
		public void RemoveMixingTransform(Transform mix) { m_Mixing.Remove(mix); }
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> m_States = new List<AnimationState>();
		HashSet<int> m_SyncedLayers = new HashSet<int>();
		AnimationClip m_Clip;

		// The default clip, which always has its state.
		public AnimationClip clip
		{
			get { return m_Clip; }
			set { m_Clip = value; if (value != null && this[value.name] == null) AddClip(value, value.name); }
		}

		public AnimationState this[string name] { get { return m_States.Find(s => s.name == name); } }
		public bool isPlaying { get { return m_States.Exists(s => s.enabled); } }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }
		public IEnumerator GetEnumerator() { return new List<AnimationState>(m_States).GetEnumerator(); }

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState s = this[newName];
			if (s == null) m_States.Add(s = new AnimationState { name = newName });
			s.clip = clip;
			s.wrapMode = clip != null ? clip.wrapMode : WrapMode.Default;
		}

		public bool Play() { return clip != null && Play(clip.name); }
		// The state starts from its beginning at full weight; the others of its layer stop.
		public bool Play(string animation)
		{
			AnimationState s = this[animation];
			if (s == null) { Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!"); return false; }
			foreach (AnimationState o in m_States)
				if (o != s && o.layer == s.layer) { o.enabled = false; o.time = 0f; o.weight = 0f; }
			if (!s.enabled) s.time = 0f;
			s.enabled = true;
			s.weight = 1f;
			return true;
		}
		// No blending is shown, so a cross-fade plays the state at once.
		public void CrossFade(string animation) { Play(animation); }
		public void CrossFade(string animation, float fadeLength) { Play(animation); }

		public void Stop() { foreach (AnimationState s in m_States) { s.enabled = false; s.time = 0f; } }
		public void Stop(string name) { AnimationState s = this[name]; if (s != null) { s.enabled = false; s.time = 0f; } }
		public void SyncLayer(int layer) { m_SyncedLayers.Add(layer); }

		// Plays the default clip automatically, as Unity does by default.
		void Start() { Play(); }

		void Update()
		{
			foreach (AnimationState s in m_States)
			{
				if (!s.enabled) continue;
				s.time += Time.deltaTime * s.speed;
				WrapMode w = s.wrapMode != WrapMode.Default ? s.wrapMode : WrapMode.Once;
				if (s.time < s.length || w == WrapMode.Loop || w == WrapMode.PingPong) continue;
				if (w == WrapMode.ClampForever) s.time = s.length;
				else { s.enabled = false; s.time = 0f; }
			}
			foreach (int layer in m_SyncedLayers)
			{
				AnimationState lead = null;
				foreach (AnimationState s in m_States)
					if (s.enabled && s.layer == layer && (lead == null || s.weight > lead.weight)) lead = s;
				if (lead == null) continue;
				foreach (AnimationState s in m_States)
					if (s != lead && s.enabled && s.layer == layer) s.normalizedTime = lead.normalizedTime;
			}
		}
	}

	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;
		public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0f; }
		public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
	}

	// Hermite curve through its keys, clamped outside them.
	public class AnimationCurve
	{
		/// <summary>
		/// The keys field here is the array the curve reads from, so changing an element changes
		/// the curve. Unity's keys property returns a copy, and setting it copies the array in.
		/// </summary>
		public Keyframe[] keys;

		public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }

		public float Evaluate(float time)
		{
			if (keys.Length == 0) return 0f;
			if (time <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
			{
				Keyframe a = keys[i - 1], b = keys[i];
				if (time > b.time) continue;
				float dt = b.time - a.time;
				if (dt <= 0f) return b.value;
				float t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
				return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * dt * a.outTangent + (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * dt * b.inTangent;
			}
			return keys[keys.Length - 1].value;
		}

	}
}
