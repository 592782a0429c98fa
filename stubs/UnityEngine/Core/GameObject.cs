// Unity engine stand-in (core): GameObject, a named node holding a Transform and components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_Template;
		internal bool m_DontDestroy;
		Transform m_Transform;

		/// <summary>
		/// The tag is a plain field, so any string is accepted, unlike Unity, where setting a tag
		/// that is not defined throws.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		internal GameObject(string name, bool template)
		{
			this.name = name;
			m_Template = template;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			if (!template) EngineLoop.Register(this);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				if (m_Template || m_Destroyed) return false;
				for (Transform t = m_Transform; t != null; t = t.m_Parent)
					if (!t.m_GameObject.m_ActiveSelf) return false;
				return true;
			}
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			bool was = activeInHierarchy;
			m_ActiveSelf = value;
			EngineLoop.ActiveChanged(this, was);
		}
		public void SetActiveRecursively(bool state)
		{
			foreach (Transform child in m_Transform) child.gameObject.SetActiveRecursively(state);
			SetActive(state);
		}

		public Component AddComponent(Type componentType)
		{
			Component c = EngineLoop.CreateComponent(componentType);
			c.m_GameObject = this;
			m_Components.Add(c);
			if (activeInHierarchy) EngineLoop.Awaken(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className)
		{
			Type t = PrefabLoader.FindType(className);
			if (t != null) return AddComponent(t);
			Debug.LogError("AddComponent: no component type '" + className + "'");
			return null;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(string type)
		{
			foreach (Component c in m_Components)
				for (Type t = c.GetType(); t != null; t = t.BaseType)
					if (t.Name == type && !c.m_Destroyed) return c;
			return null;
		}
		public Component[] GetComponents(Type type)
		{
			return m_Components.FindAll(c => type.IsInstanceOfType(c) && !c.m_Destroyed).ToArray();
		}
		public T[] GetComponents<T>() { return Array.ConvertAll(GetComponents(typeof(T)), c => (T)(object)c); }

		bool SearchActive { get { return m_Template ? m_ActiveSelf : activeInHierarchy; } }

		public T GetComponentInChildren<T>()
		{
			Component[] all = GetComponentsInChildren(typeof(T), false);
			return all.Length > 0 ? (T)(object)all[0] : default(T);
		}

		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> found = new List<Component>();
			if (includeInactive || SearchActive) Collect(type, includeInactive, found);
			return found.ToArray();
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)(object)c);
		}
		void Collect(Type type, bool includeInactive, List<Component> found)
		{
			found.AddRange(GetComponents(type));
			foreach (Transform child in m_Transform)
				if (includeInactive || child.m_GameObject.m_ActiveSelf) child.m_GameObject.Collect(type, includeInactive, found);
		}

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!EngineLoop.SendMessageTo(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string path = name.TrimStart('/');
				int cut = path.IndexOf('/');
				string rootName = cut < 0 ? path : path.Substring(0, cut);
				foreach (GameObject go in EngineLoop.SceneObjects())
				{
					if (go.m_Transform.m_Parent != null || go.name != rootName || !go.activeInHierarchy) continue;
					if (cut < 0) return go;
					Transform t = FindActive(go.m_Transform, path.Substring(cut + 1).Split('/'), 0);
					if (t != null) return t.gameObject;
				}
				return null;
			}
			foreach (GameObject go in EngineLoop.SceneObjects())
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		// Only active objects are found, so among children of the same name the path goes on through the active one.
		static Transform FindActive(Transform t, string[] parts, int i)
		{
			if (i == parts.Length) return t;
			foreach (Transform c in t.m_Children)
			{
				if (c.name != parts[i] || !c.gameObject.activeSelf) continue;
				Transform found = FindActive(c, parts, i + 1);
				if (found != null) return found;
			}
			return null;
		}

	}
}
