// Stand-in for Unity's Input: the keys the host presses, and a touch screen that nobody touches.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27,
		Space = 32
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

		/// <summary>True in the frame after the host pressed the key: a press is a tap, released a frame later.</summary>
		public static bool GetKeyUp(KeyCode key)
		{
			int frame;
			return s_pressedFrame.TryGetValue(key, out frame) && frame + 1 == Time.frameCount;
		}

		internal static void Press(KeyCode key) { s_pressedFrame[key] = Time.frameCount + 1; }

		internal static void Clear() { s_pressedFrame.Clear(); }

		public static int touchCount { get { return 0; } }

		public static Touch GetTouch(int index) { throw new ArgumentOutOfRangeException("index", "No touch on the screen."); }
	}
}
