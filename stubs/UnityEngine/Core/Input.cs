// Unity engine stand-in (core): Input, answering what the host injected for the current frame (cleared after each frame).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>(), s_Down = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();
		static readonly HashSet<int> s_MouseHeld = new HashSet<int>(), s_MouseDown = new HashSet<int>(), s_MouseUp = new HashSet<int>();
		static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();

		public static Vector3 mousePosition { get; private set; }

		public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }
		public static bool GetMouseButton(int button) { return s_MouseHeld.Contains(button); }
		public static bool GetMouseButtonDown(int button) { return s_MouseDown.Contains(button); }
		public static bool GetMouseButtonUp(int button) { return s_MouseUp.Contains(button); }
		/// <summary>
		/// An axis that was not injected reads as 0, unlike Unity, which throws for an axis name
		/// that is not set up.
		/// </summary>
		public static float GetAxis(string axisName) { return s_Axes.TryGetValue(axisName, out float v) ? v : 0f; }

		// Injection for the next frame: a key/button held, pressed or released in it, an axis value, the mouse position.
		public static void SetKey(KeyCode key) { s_Held.Add(key); }
		public static void SetKeyDown(KeyCode key) { s_Down.Add(key); s_Held.Add(key); }
		public static void SetKeyUp(KeyCode key) { s_Up.Add(key); }
		public static void SetMouseButton(int button) { s_MouseHeld.Add(button); }
		public static void SetMouseButtonDown(int button) { s_MouseDown.Add(button); s_MouseHeld.Add(button); }
		public static void SetMouseButtonUp(int button) { s_MouseUp.Add(button); }
		public static void SetAxis(string axisName, float value) { s_Axes[axisName] = value; }
		public static void SetMousePosition(Vector3 position) { mousePosition = position; }

		/// <summary>
		/// Held keys and buttons are cleared too, so a key stays down only while the host injects
		/// it every frame, unlike Unity's GetKey, which stays true while the key is physically
		/// held.
		/// </summary>
		internal static void EndFrame()
		{
			s_Held.Clear(); s_Down.Clear(); s_Up.Clear();
			s_MouseHeld.Clear(); s_MouseDown.Clear(); s_MouseUp.Clear();
			s_Axes.Clear();
		}
	}

	public enum KeyCode
	{
		None, Tab, Return, Escape, UpArrow, DownArrow, RightArrow, LeftArrow, LeftControl,
		Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9, KeypadEnter,
		F, G
	}
}
