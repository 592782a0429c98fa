// Stand-in for DOTween (DG.Tweening): tweens run by a hidden runner object in the frame loop, moving their value over the duration after the delay, then calling OnComplete.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();
	public delegate T DOGetter<T>();
	public delegate void DOSetter<T>(T value);

	public enum Ease { Linear, OutQuad, InQuint, OutCubic, OutCirc }

	public class Tweener
	{
		internal Action begin;			// reads the start value when the delay is over
		internal Action<float> apply;	// sets the value for the eased progress 0..1
		internal UnityEngine.Object target;	// a destroyed target kills the tween
		internal bool hasTarget;
		float duration, delay, elapsed;
		bool started, done;
		Ease ease = Ease.OutQuad;
		TweenCallback onComplete;

		internal Tweener(float duration) { this.duration = duration; DOTween.Add(this); }

		public Tweener SetEase(Ease ease) { this.ease = ease; return this; }
		public Tweener SetDelay(float delay) { this.delay = delay; return this; }
		public Tweener OnComplete(TweenCallback action) { onComplete = action; return this; }
		public bool IsPlaying() { return !done; }

		// Returns false once finished or killed.
		internal bool Tick(float dt)
		{
			if (done) return false;
			if (hasTarget && target == null) { done = true; return false; }
			elapsed += dt;
			if (elapsed < delay) return true;
			if (!started) { started = true; begin?.Invoke(); }
			float t = duration <= 0f ? 1f : Mathf.Clamp01((elapsed - delay) / duration);
			apply(Evaluate(ease, t));
			if (t < 1f) return true;
			done = true;
			onComplete?.Invoke();
			return false;
		}

		static float Evaluate(Ease ease, float t)
		{
			switch (ease)
			{
				case Ease.OutQuad: return 1f - (1f - t) * (1f - t);
				case Ease.InQuint: return t * t * t * t * t;
				case Ease.OutCubic: { float u = 1f - t; return 1f - u * u * u; }
				case Ease.OutCirc: { float u = t - 1f; return Mathf.Sqrt(1f - u * u); }
				default: return t;
			}
		}
	}

	public static class DOTween
	{
		static readonly List<Tweener> s_Tweens = new List<Tweener>();
		static DOTweenRunner s_Runner;

		internal static void Add(Tweener t)
		{
			s_Tweens.Add(t);
			if (s_Runner == null)
			{
				GameObject go = new GameObject("[DOTween]");
				UnityEngine.Object.DontDestroyOnLoad(go);
				s_Runner = go.AddComponent<DOTweenRunner>();
			}
		}

		internal static void Tick(float dt)
		{
			// Callbacks may start new tweens; those begin on the next frame.
			Tweener[] now = s_Tweens.ToArray();
			foreach (Tweener t in now)
				if (!t.Tick(dt)) s_Tweens.Remove(t);
		}

		public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
		{
			Tweener t = new Tweener(duration);
			t.apply = p => setter(startValue + (endValue - startValue) * p);
			return t;
		}

		public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
		{
			Tweener t = new Tweener(duration);
			Color from = default(Color);
			t.begin = () => from = getter();
			t.apply = p => { Color c = getter(); c.a = from.a + (endValue - from.a) * p; setter(c); };
			return t;
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return LocalMoveAxis(target, 0, endValue, duration, snapping);
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return LocalMoveAxis(target, 1, endValue, duration, snapping);
		}

		static Tweener LocalMoveAxis(Transform target, int axis, float endValue, float duration, bool snapping)
		{
			Tweener t = new Tweener(duration);
			t.target = target;
			t.hasTarget = true;
			float from = 0f;
			t.begin = () => from = target.localPosition[axis];
			t.apply = p =>
			{
				float v = from + (endValue - from) * p;
				if (snapping) v = Mathf.Round(v);
				Vector3 pos = target.localPosition;
				pos[axis] = v;
				target.localPosition = pos;
			};
			return t;
		}
	}

	// The hidden object whose Update the frame loop calls to advance every tween.
	class DOTweenRunner : MonoBehaviour
	{
		void Update() { DOTween.Tick(Time.deltaTime); }
	}
}
