// Unity engine stand-in (core): Resources, loading the repo's Resources/ folder (text files as TextAsset, .prefab files as GameObject trees).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly string[] s_TextExtensions = { ".txt", ".json", ".xml", ".bytes" };
		static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

		internal static string Folder { get { return Path.Combine(Application.RootPath, "Resources"); } }

		public static Object Load(string path)
		{
			if (s_Loaded.TryGetValue(path, out Object cached) && cached) return cached;
			string file = Path.Combine(Folder, path.Replace('\\', '/'));
			Object asset = null;
			if (File.Exists(file + ".prefab"))
				asset = PrefabLoader.Load(file + ".prefab");
			else
				foreach (string ext in s_TextExtensions)
					if (File.Exists(file + ext))
					{
						asset = new TextAsset(File.ReadAllBytes(file + ext)) { name = Path.GetFileName(path) };
						break;
					}
			if (asset != null) s_Loaded[path] = asset;
			return asset;
		}

		/// <summary>
		/// Nothing is unloaded, and the operation it returns is already done, unlike Unity, which
		/// frees unreferenced assets.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { m_Done = true }; }

		internal static void Clear() { s_Loaded.Clear(); }
	}
}
