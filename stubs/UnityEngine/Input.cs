// Stand-in for Unity's Input: the keys the host presses, and a touch screen that nobody touches.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27
	}

	public struct Touch
	{
		public Vector2 position;
	}

	public static class Input
	{
		private static readonly Dictionary<KeyCode, int> s_pressedFrame = new Dictionary<KeyCode, int>();

		/// <summary>True in the frame the host pressed the key.</summary>
		public static bool GetKeyDown(KeyCode key)
		{
			int frame;
			return s_pressedFrame.TryGetValue(key, out frame) && frame == Time.frameCount;
		}

		/// <summary>A key the host presses is held for that one frame.</summary>
		public static bool GetKey(KeyCode key) { return GetKeyDown(key); }

		/// <summary>Nobody touches the screen, so no mouse button goes down.</summary>
		public static bool GetMouseButtonDown(int button) { return false; }

		public static Vector3 mousePosition { get { return Vector3.zero; } }

		internal static void Press(KeyCode key) { s_pressedFrame[key] = Time.frameCount + 1; }

		internal static void Clear() { s_pressedFrame.Clear(); }

		public static int touchCount { get { return 0; } }

		public static Touch GetTouch(int index) { throw new ArgumentOutOfRangeException("index", "No touch on the screen."); }
	}
}
