// Unity engine stand-in (core): the message calls (Awake, OnEnable, OnDisable, OnDestroy ...) found by reflection, destroy, and timed invokes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static partial class EngineLoop
	{
		const BindingFlags kInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

		class InvokeEntry { public MonoBehaviour owner; public string method; public float due, rate; }
		static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();

		internal static Component CreateComponent(Type type)
		{
			if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				return (Component)Activator.CreateInstance(type, true);
			return (Component)RuntimeHelpers.GetUninitializedObject(type);
		}

		// The parameterless (or one-argument for SendMessage) instance method of that name, searched up the class chain.
		internal static MethodInfo FindMethod(Type type, string name, object arg)
		{
			for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(kInstance))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 0 || (ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))))
						return m;
				}
			return null;
		}
		static MethodInfo Lookup(Type type, string name)
		{
			if (!s_Methods.TryGetValue((type, name), out MethodInfo m))
			{
				m = FindMethod(type, name, null);
				if (m != null && m.GetParameters().Length != 0) m = null;
				s_Methods[(type, name)] = m;
			}
			return m;
		}
		internal static void Call(Component c, string name)
		{
			MethodInfo m = Lookup(c.GetType(), name);
			if (m == null) return;
			object r = Invoke(m, c, null);
			// Any message method returning an IEnumerator runs as a coroutine here, Awake
			// included, unlike Unity, where Awake cannot be one.
			if (r is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
		}
		static object Invoke(MethodInfo m, object target, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			return null;
		}

		internal static bool SendMessageTo(GameObject go, string name, object value)
		{
			bool got = false;
			foreach (Component c in go.m_Components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.m_Destroyed) continue;
				MethodInfo m = FindMethod(c.GetType(), name, value);
				if (m == null) continue;
				got = true;
				Invoke(m, c, m.GetParameters().Length == 0 ? null : new[] { value });
			}
			return got;
		}

		// A component joins an active hierarchy: Awake once, then OnEnable if enabled.
		internal static void Awaken(Component c)
		{
			if (!c.m_Awoken)
			{
				c.m_Awoken = true;
				Call(c, "Awake");
			}
			if (c is Behaviour b && b.m_Enabled && !c.m_OnEnabled && !c.m_Destroyed && c.m_GameObject.activeInHierarchy)
			{
				c.m_OnEnabled = true;
				Call(c, "OnEnable");
			}
		}
		static void Disable(Component c)
		{
			if (!c.m_OnEnabled) return;
			c.m_OnEnabled = false;
			Call(c, "OnDisable");
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b.m_GameObject == null || !b.m_GameObject.activeInHierarchy) return;
			if (b.m_Enabled) Awaken(b);
			else Disable(b);
		}

		internal static void ActiveChanged(GameObject go, bool wasActive)
		{
			bool now = go.activeInHierarchy;
			if (now != wasActive) SetTreeActive(go, now);
		}
		internal static void SetTreeActive(GameObject go, bool active)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				if (c.m_Destroyed) continue;
				if (active) Awaken(c);
				else
				{
					Disable(c);
					if (c is MonoBehaviour mb) mb.StopAllCoroutines();
				}
			}
			foreach (Transform child in go.transform.m_Children.ToArray())
				if (child.m_GameObject.m_ActiveSelf) SetTreeActive(child.m_GameObject, active);
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.m_Destroyed) return;
			if (obj is GameObject go)
			{
				DestroyTree(go);
				Transform p = go.transform.m_Parent;
				if (p != null) p.m_Children.Remove(go.transform);
				go.transform.m_Parent = null;
			}
			else if (obj is Transform)
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			else if (obj is Component c)
			{
				DestroyComponent(c);
				c.m_GameObject?.m_Components.Remove(c);
			}
			else obj.m_Destroyed = true;
		}
		static void DestroyTree(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray()) Disable(c);
			foreach (Component c in go.m_Components.ToArray()) DestroyComponent(c);
			foreach (Transform child in go.transform.m_Children.ToArray()) DestroyTree(child.m_GameObject);
			go.m_Destroyed = true;
			s_Objects.Remove(go);
		}
		static void DestroyComponent(Component c)
		{
			if (c.m_Destroyed) return;
			Disable(c);
			if (c is MonoBehaviour mb)
			{
				mb.StopAllCoroutines();
				CancelInvoke(mb, null);
			}
			if (c.m_Awoken) Call(c, "OnDestroy");
			c.m_Destroyed = true;
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
		{
			s_Invokes.Add(new InvokeEntry { owner = owner, method = method, due = Time.time + time, rate = rate });
		}
		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			s_Invokes.RemoveAll(e => e.owner == (object)owner && (method == null || e.method == method));
		}
		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return s_Invokes.Exists(e => e.owner == (object)owner && (method == null || e.method == method));
		}
		static void RunInvokes()
		{
			foreach (InvokeEntry e in s_Invokes.ToArray())
			{
				if (!s_Invokes.Contains(e) || e.due > Time.time) continue;
				if (e.owner.m_Destroyed) { s_Invokes.Remove(e); continue; }
				if (e.rate > 0f) e.due += e.rate;
				else s_Invokes.Remove(e);
				MethodInfo m = Lookup(e.owner.GetType(), e.method);
				if (m != null) Invoke(m, e.owner, null);
				else Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
			}
		}
	}
}
