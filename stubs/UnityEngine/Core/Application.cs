// Unity engine stand-in (core): Application, with paths under the repo root and scene loads handed to EngineLoop.
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		static string s_Root;

		// The folder that holds Resources/ (PROJECT1_ROOT overrides), walking up from the program and the current folder.
		internal static string RootPath
		{
			get
			{
				if (s_Root != null) return s_Root;
				string env = Environment.GetEnvironmentVariable("PROJECT1_ROOT");
				if (!string.IsNullOrEmpty(env)) return s_Root = Path.GetFullPath(env);
				foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
					for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
						if (Directory.Exists(Path.Combine(d.FullName, "Resources"))) return s_Root = d.FullName;
				return s_Root = Directory.GetCurrentDirectory();
			}
		}

		// The data folder (PROJECT1_DATA overrides, read each time so tests can point it at a temp folder).
		public static string persistentDataPath
		{
			get
			{
				string env = Environment.GetEnvironmentVariable("PROJECT1_DATA");
				string path = !string.IsNullOrEmpty(env) ? Path.GetFullPath(env) : Path.Combine(RootPath, ".data");
				Directory.CreateDirectory(path);
				return path;
			}
		}
		public static string dataPath { get { return Path.Combine(RootPath, "Assets"); } }

		public static int targetFrameRate = -1;

		public static SystemLanguage systemLanguage
		{
			get
			{
				CultureInfo c = CultureInfo.CurrentUICulture;
				if (c.Name.StartsWith("zh")) return c.Name.Contains("Hant") || c.Name.EndsWith("TW") || c.Name.EndsWith("HK") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
				while (!c.Parent.Equals(CultureInfo.InvariantCulture)) c = c.Parent;
				return Enum.TryParse(c.EnglishName, out SystemLanguage lang) ? lang : SystemLanguage.Unknown;
			}
		}

		public static string loadedLevelName { get { return EngineLoop.LoadedSceneName; } }
		public static bool isLoadingLevel { get { return EngineLoop.IsLoadingScene; } }
		public static void LoadLevel(string name) { EngineLoop.RequestLoad(name, false); }
		public static void LoadLevelAdditive(string name) { EngineLoop.RequestLoad(name, true); }

		public static void Quit() { EngineLoop.QuitRequested = true; }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Application.LoadLevel(sceneName); }
	}
}
