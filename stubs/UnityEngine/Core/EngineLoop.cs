// Unity engine stand-in (core): EngineLoop, the one entry that registers and loads scenes and runs frames.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class EngineLoop
	{
		static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<Object> s_PendingDestroy = new List<Object>();
		static readonly List<KeyValuePair<float, Object>> s_TimedDestroy = new List<KeyValuePair<float, Object>>();
		// Scene loads asked for in a frame, loaded in order at its end (a LoadLevel then a LoadLevelAdditive both load).
		static readonly List<KeyValuePair<string, bool>> s_PendingScenes = new List<KeyValuePair<string, bool>>();
		static readonly List<AsyncOperation> s_PendingOps = new List<AsyncOperation>();

		// Plug-ins that need a tick each frame (after Update and coroutines, before LateUpdate).
		public static event Action FrameCallbacks;
		// Set by Application.Quit(); the host should then call Quit().
		public static bool QuitRequested { get; internal set; }
		public static string LoadedSceneName { get; private set; } = "";
		internal static bool IsLoadingScene { get { return s_PendingScenes.Count > 0; } }

		public static void RegisterScene(string name, Action build) { s_Scenes[name] = build; }

		// Loads a registered scene now: destroys the scene's objects except DontDestroyOnLoad ones, then builds the new one.
		public static void LoadScene(string name) { LoadScene(name, false); }
		static void LoadScene(string name, bool additive)
		{
			if (!s_Scenes.TryGetValue(name, out Action build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered");
				return;
			}
			if (!additive)
			{
				foreach (GameObject go in s_Objects.ToArray())
					if (go.transform.m_Parent == null && !go.m_DontDestroy && !go.m_Destroyed) DestroyNow(go);
			}
			LoadedSceneName = name;
			build();
		}
		internal static AsyncOperation RequestLoad(string name, bool additive)
		{
			s_PendingScenes.Add(new KeyValuePair<string, bool>(name, additive));
			s_PendingOps.Add(new AsyncOperation());
			return s_PendingOps[s_PendingOps.Count - 1];
		}

		public static void RunFrame(float deltaTime)
		{
			Time.Advance(deltaTime);
			StartPending();
			// FixedUpdate runs exactly once per frame here, whatever deltaTime is, unlike Unity,
			// which runs it zero or more times per frame so that it keeps pace with a fixed time
			// step.
			foreach (Behaviour b in ActiveBehaviours(true)) CallIfRunning(b, "FixedUpdate");
			foreach (Behaviour b in ActiveBehaviours(true)) CallIfRunning(b, "Update");
			RunInvokes();
			Coroutine.Tick();
			FrameCallbacks?.Invoke();
			foreach (Behaviour b in ActiveBehaviours(true)) CallIfRunning(b, "LateUpdate");
			// OnGUI gets one call per frame here, while Unity may call it several times in a
			// frame, once for each GUI event.
			foreach (Behaviour b in ActiveBehaviours(true)) CallIfRunning(b, "OnGUI");
			EndOfFrame();
			Input.EndFrame();
		}

		// Ends the run as the engine does on quit (OnApplicationQuit, then every object destroyed) and resets the engine state.
		public static void Quit()
		{
			foreach (Behaviour b in ActiveBehaviours(false)) Call(b, "OnApplicationQuit");
			foreach (GameObject go in s_Objects.ToArray())
				if (go.transform.m_Parent == null && !go.m_Destroyed) DestroyNow(go);
			PlayerPrefs.Save();
			PlayerPrefs.Unload();
			s_Objects.Clear();
			s_PendingDestroy.Clear();
			s_TimedDestroy.Clear();
			s_Invokes.Clear();
			Coroutine.Clear();
			Resources.Clear();
			s_PendingScenes.Clear();
			s_PendingOps.Clear();
			LoadedSceneName = "";
			QuitRequested = false;
			Time.Reset();
			Input.EndFrame();
		}

		static void EndOfFrame()
		{
			for (int i = 0; i < s_TimedDestroy.Count; i++)
				if (s_TimedDestroy[i].Key <= Time.time)
				{
					s_PendingDestroy.Add(s_TimedDestroy[i].Value);
					s_TimedDestroy.RemoveAt(i--);
				}
			while (s_PendingDestroy.Count > 0)
			{
				Object[] batch = s_PendingDestroy.ToArray();
				s_PendingDestroy.Clear();
				foreach (Object o in batch) DestroyNow(o);
			}
			KeyValuePair<string, bool>[] scenes = s_PendingScenes.ToArray();
			AsyncOperation[] ops = s_PendingOps.ToArray();
			s_PendingScenes.Clear();
			s_PendingOps.Clear();
			for (int i = 0; i < scenes.Length; i++)
			{
				LoadScene(scenes[i].Key, scenes[i].Value);
				ops[i].m_Done = true;
			}
		}

		internal static void ScheduleDestroy(Object obj, float t)
		{
			if (t <= 0f) s_PendingDestroy.Add(obj);
			else s_TimedDestroy.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
		}

		internal static void Register(GameObject go) { s_Objects.Add(go); }
		internal static List<GameObject> SceneObjects() { return s_Objects; }

		static List<Behaviour> ActiveBehaviours(bool startedOnly)
		{
			List<Behaviour> list = new List<Behaviour>();
			foreach (GameObject go in s_Objects)
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.m_Components)
					if (c is Behaviour b && b.m_Enabled && (!startedOnly || b.m_Started)) list.Add(b);
			}
			return list;
		}
		static void CallIfRunning(Behaviour b, string method)
		{
			if (!b.m_Destroyed && b.m_Enabled && b.m_GameObject.activeInHierarchy) Call(b, method);
		}
		static void StartPending()
		{
			for (int round = 0; round < 100; round++)
			{
				List<Behaviour> todo = ActiveBehaviours(false).FindAll(b => !b.m_Started);
				if (todo.Count == 0) return;
				foreach (Behaviour b in todo)
				{
					if (b.m_Started || !b.isActiveAndEnabled || b.m_Destroyed) continue;
					b.m_Started = true;
					Call(b, "Start");
				}
			}
		}
	}
}
