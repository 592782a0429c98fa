// Unity engine stand-in (core): PlayerPrefs, keys kept in memory and written to playerprefs.txt in the data folder by Save.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_Keys;

		/// <summary>
		/// The keys are kept in a text file under persistentDataPath, not in the registry or plist
		/// file that Unity uses on desktop platforms.
		/// </summary>
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

		static Dictionary<string, object> Keys
		{
			get
			{
				if (s_Keys != null) return s_Keys;
				s_Keys = new Dictionary<string, object>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
					{
						string[] parts = line.Split('\t');
						if (parts.Length != 3) continue;
						string key = Unescape(parts[1]), value = Unescape(parts[2]);
						if (parts[0] == "i" && int.TryParse(value, out int i)) s_Keys[key] = i;
						else if (parts[0] == "s") s_Keys[key] = value;
					}
				return s_Keys;
			}
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Keys.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static void SetInt(string key, int value) { Keys[key] = value; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Keys.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static void SetString(string key, string value) { Keys[key] = value ?? ""; }
		public static void DeleteKey(string key) { Keys.Remove(key); }
		public static void DeleteAll() { Keys.Clear(); }

		public static void Save()
		{
			if (s_Keys == null) return;
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in s_Keys)
				sb.Append(kv.Value is int ? "i" : "s").Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value.ToString())).Append('\n');
			File.WriteAllText(FilePath, sb.ToString(), Encoding.UTF8);
		}

		// Forget the keys held in memory (the next read loads the file again).
		internal static void Unload() { s_Keys = null; }

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}
	}
}
