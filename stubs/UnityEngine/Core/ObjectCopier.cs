// Unity engine stand-in (core): the deep copy behind Object.Instantiate (GameObject tree, components and their serialized fields).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	static class ObjectCopier
	{
		static readonly MethodInfo s_Clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		internal static Object Copy(Object original)
		{
			if (ReferenceEquals(original, null) || original.m_Destroyed)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				// Assets that are not GameObjects or components get a shallow MemberwiseClone, so
				// arrays and lists in their fields stay shared with the original, whereas Unity's
				// Instantiate copies the asset's serialized data.
				Object asset = (Object)s_Clone.Invoke(original, null);
				asset.name = original.name + "(Clone)";
				return asset;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(src, null, map);
			root.name = src.name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in map)
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
			root.transform.localPosition = src.transform.position;
			root.transform.localRotation = src.transform.rotation;
			Activate(root);
			if (root.activeInHierarchy) EngineLoop.SetTreeActive(root, true);
			return original is GameObject ? root : (Object)map[original];
		}

		static void Activate(GameObject go)
		{
			go.m_Template = false;
			EngineLoop.Register(go);
			foreach (Transform child in go.transform.m_Children) Activate(child.m_GameObject);
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(src.name, true);
			go.tag = src.tag;
			go.layer = src.layer;
			go.m_ActiveSelf = src.m_ActiveSelf;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			if (parent != null)
			{
				go.transform.m_Parent = parent;
				parent.m_Children.Add(go.transform);
			}
			foreach (Component c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				Component copy = EngineLoop.CreateComponent(c.GetType());
				copy.m_GameObject = go;
				go.m_Components.Add(copy);
				map[c] = copy;
				if (c is Behaviour b) ((Behaviour)copy).m_Enabled = b.m_Enabled;
			}
			foreach (Transform child in src.transform.m_Children)
				if (!child.m_GameObject.m_Destroyed) CloneTree(child.m_GameObject, go.transform, map);
			return go;
		}

		// Stand-in components (engine and plug-ins) keep their state in private fields; game scripts copy what Unity serializes.
		static bool IsStandIn(Type t)
		{
			return t.Assembly == typeof(Object).Assembly || t.Assembly.GetName().Name == "Plugins";
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(object); t = t.BaseType)
			{
				bool standIn = IsStandIn(t);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (!standIn && !((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType))) continue;
					f.SetValue(dst, CloneValue(f.GetValue(src), map, 0));
				}
			}
		}

		static bool Serializable(Type t)
		{
			// Any struct counts as serializable here, so public fields of a struct type without
			// [Serializable] are copied as well, whereas Unity leaves such fields at their
			// defaults on Instantiate.
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t);
		}

		static object CloneValue(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null || v is string || v.GetType().IsValueType || v is Delegate) return v;
			if (v is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
			if (depth > 8) return v;
			Type t = v.GetType();
			if (v is Array arr)
			{
				Array copy = (Array)arr.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(CloneValue(arr.GetValue(i), map, depth + 1), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)v) copy.Add(CloneValue(item, map, depth + 1));
				return copy;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && t.IsClass && t.Assembly != typeof(object).Assembly)
			{
				object copy = s_Clone.Invoke(v, null);
				for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
					foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsInitOnly) f.SetValue(copy, CloneValue(f.GetValue(v), map, depth + 1));
				return copy;
			}
			return v;
		}
	}
}
