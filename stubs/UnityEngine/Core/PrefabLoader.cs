// Unity engine stand-in (core): builds a prefab template from its plain text form: "Name: Comp1, Comp2" a line, indentation (tab or 2 spaces) for children;
// "Animation(clip1, clip2)" gives the Animation its clips by name (1 s each, the first is the default clip); "Comp(field=value)" sets another component's public field or property.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	static class PrefabLoader
	{
		static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

		internal static GameObject Load(string file) { return Parse(File.ReadAllLines(file), file); }

		internal static GameObject Parse(string[] lines, string file)
		{
			GameObject root = null;
			List<GameObject> levels = new List<GameObject>();
			foreach (string raw in lines)
			{
				if (raw.Trim().Length == 0) continue;
				int level = 0, i = 0;
				for (; i < raw.Length; i++)
				{
					if (raw[i] == '\t') level++;
					else if (raw[i] == ' ' && i + 1 < raw.Length && raw[i + 1] == ' ') { level++; i++; }
					else break;
				}
				string line = raw.Substring(i).TrimEnd();
				int colon = line.IndexOf(':');
				GameObject go = new GameObject((colon < 0 ? line : line.Substring(0, colon)).Trim(), true);
				if (level == 0)
				{
					if (root != null) { Debug.LogError(file + ": a prefab has one root; '" + line + "' ignored"); continue; }
					root = go;
				}
				else if (level > levels.Count || levels.Count == 0)
				{
					Debug.LogError(file + ": '" + line + "' is indented deeper than a child of the line above");
					continue;
				}
				else go.transform.SetParent(levels[level - 1].transform, false);
				if (levels.Count > level) levels.RemoveRange(level, levels.Count - level);
				levels.Add(go);
				if (colon < 0) continue;
				foreach (System.Text.RegularExpressions.Match part in System.Text.RegularExpressions.Regex.Matches(line.Substring(colon + 1), @"([^,(]+)(?:\(([^)]*)\))?"))
				{
					string typeName = part.Groups[1].Value.Trim();
					if (typeName.Length == 0) continue;
					Type t = FindType(typeName);
					if (t == null) Debug.LogError(file + ": no component type '" + typeName + "'");
					else if (t == typeof(Transform)) continue;
					else if (go.AddComponent(t) is Animation anim)
					{
						foreach (string clip in part.Groups[2].Value.Split(','))
							if (clip.Trim().Length > 0)
							{
								AnimationClip c = new AnimationClip { name = clip.Trim(), length = 1f };
								if (anim.clip == null) anim.clip = c;
								else anim.AddClip(c, c.name);
							}
					}
					else
						// "Comp(field=value, ...)": the component's public fields or properties of a plain type, as the editor would have set them;
						// a mesh or materials named so are blank ones of that name.
						foreach (string setting in part.Groups[2].Value.Split(','))
						{
							string[] kv = setting.Split('=');
							System.Reflection.FieldInfo f = kv.Length == 2 ? t.GetField(kv[0].Trim()) : null;
							System.Reflection.PropertyInfo p = kv.Length == 2 && f == null ? t.GetProperty(kv[0].Trim()) : null;
							if (f == null && p == null) { if (setting.Trim().Length > 0) Debug.LogError(file + ": no field '" + setting.Trim() + "' on " + typeName); continue; }
							object value = Value(f != null ? f.FieldType : p.PropertyType, kv[1].Trim());
							if (f != null) f.SetValue(go.GetComponent(t), value);
							else p.SetValue(go.GetComponent(t), value);
						}
				}
			}
			return root;
		}

		static object Value(Type type, string text)
		{
			if (type == typeof(Mesh)) return new Mesh { name = text };
			if (type == typeof(Material[])) return new[] { new Material((Shader)null) { name = text } };
			return Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
		}

		// A Component type by its simple (or full) name from any loaded assembly: engine, plug-ins or game.
		internal static Type FindType(string name)
		{
			if (s_Types.TryGetValue(name, out Type found)) return found;
			System.Reflection.Assembly entry = System.Reflection.Assembly.GetEntryAssembly();
			if (entry != null)
				foreach (System.Reflection.AssemblyName an in entry.GetReferencedAssemblies())
					try { System.Reflection.Assembly.Load(an); } catch (Exception) { }
			foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = a.GetTypes(); }
				catch (System.Reflection.ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type t in types)
					if (t != null && (t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)
					{
						found = t;
						break;
					}
				if (found != null) break;
			}
			if (found != null) s_Types[name] = found;
			return found;
		}
	}
}
