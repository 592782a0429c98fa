// Unity engine stand-in (core): Debug, one line a message on standard output with its level.
using System;

namespace UnityEngine
{
	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public static class Debug
	{
		static void Write(LogType type, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			Console.Out.WriteLine("[" + type + "] " + text.Replace("\r", "").Replace("\n", " | "));
		}
		public static void Log(object message) { Write(LogType.Log, message); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		public static void LogError(object message) { Write(LogType.Error, message); }
		public static void LogException(Exception exception) { Write(LogType.Exception, exception); }
		/// <summary>
		/// Draws nothing here; Unity's draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
	}
}
