// Stand-in for Unity's Input: the keys, touches and tilt the host sets; the mouse follows the first touch, as on a phone.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27,
		Space = 32,
		A = 97,
		D = 100,
		S = 115,
		W = 119,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;

		public Touch(int fingerId, Vector2 position, TouchPhase phase)
		{
			this.fingerId = fingerId;
			this.position = position;
			this.phase = phase;
		}
	}

	public static class Input
	{
		private static readonly Dictionary<KeyCode, int> s_pressedFrame = new Dictionary<KeyCode, int>();
		private static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>();
		private static Touch[] s_touches = new Touch[0];

		/// <summary>True in the frame the host pressed the key.</summary>
		public static bool GetKeyDown(KeyCode key)
		{
			int frame;
			return s_pressedFrame.TryGetValue(key, out frame) && frame == Time.frameCount;
		}

		/// <summary>True while the host holds the key down.</summary>
		public static bool GetKey(KeyCode key) { return s_held.Contains(key); }

		/// <summary>"Horizontal" (left/right arrows, A/D) and "Vertical" (up/down arrows, W/S): -1, 0 or 1 by the keys held.</summary>
		public static float GetAxisRaw(string axisName)
		{
			switch (axisName)
			{
				case "Horizontal": return Axis(KeyCode.LeftArrow, KeyCode.A, KeyCode.RightArrow, KeyCode.D);
				case "Vertical": return Axis(KeyCode.DownArrow, KeyCode.S, KeyCode.UpArrow, KeyCode.W);
			}
			throw new ArgumentException("Input Axis " + axisName + " is not setup.");
		}

		/// <summary>"Jump" is down while the host holds Space; no other button is set up.</summary>
		public static bool GetButton(string buttonName)
		{
			if (buttonName != "Jump") throw new ArgumentException("Input Button " + buttonName + " is not setup.");
			return GetKey(KeyCode.Space);
		}

		/// <summary>As GetAxisRaw: the keys act at once, without Unity's smoothing.</summary>
		public static float GetAxis(string axisName) { return GetAxisRaw(axisName); }

		private static float Axis(KeyCode negative, KeyCode negativeAlt, KeyCode positive, KeyCode positiveAlt)
		{
			float value = 0f;
			if (GetKey(negative) || GetKey(negativeAlt)) value -= 1f;
			if (GetKey(positive) || GetKey(positiveAlt)) value += 1f;
			return value;
		}

		/// <summary>The device's tilt, in g: x to the right, y up the screen, z out of it.</summary>
		public static Vector3 acceleration { get; private set; }

		public static int touchCount { get { return s_touches.Length; } }

		public static Touch GetTouch(int index)
		{
			if (index < 0 || index >= s_touches.Length) throw new ArgumentOutOfRangeException("index", "No such touch on the screen.");
			return s_touches[index];
		}

		/// <summary>Button 0 is down while the first touch is on the screen.</summary>
		public static bool GetMouseButton(int button)
		{
			return button == 0 && s_touches.Length > 0 && s_touches[0].phase != TouchPhase.Ended && s_touches[0].phase != TouchPhase.Canceled;
		}

		/// <summary>Where the first touch is, or was last.</summary>
		public static Vector3 mousePosition { get; private set; }

		/// <summary>Button 0 goes down in the frame the first touch begins.</summary>
		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && s_touches.Length > 0 && s_touches[0].phase == TouchPhase.Began;
		}

		/// <summary>True in the frame after the host pressed the key: a press is a tap, released a frame later.</summary>
		public static bool GetKeyUp(KeyCode key)
		{
			int frame;
			return s_pressedFrame.TryGetValue(key, out frame) && frame + 1 == Time.frameCount;
		}

		internal static void Press(KeyCode key) { s_pressedFrame[key] = Time.frameCount + 1; }

		internal static void Hold(KeyCode key, bool down)
		{
			if (down) s_held.Add(key);
			else s_held.Remove(key);
		}

		internal static void Tilt(Vector3 value) { acceleration = value; }

		internal static void SetTouches(Touch[] touches)
		{
			s_touches = (Touch[])touches.Clone();
			if (s_touches.Length > 0) mousePosition = s_touches[0].position;
		}

		internal static void Clear()
		{
			s_pressedFrame.Clear();
			s_held.Clear();
			s_touches = new Touch[0];
			acceleration = Vector3.zero;
			mousePosition = Vector3.zero;
		}
	}
}
