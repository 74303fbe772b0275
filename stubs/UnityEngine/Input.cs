// Stand-in for Unity's Input: a touch screen that nobody touches.
using System;

namespace UnityEngine
{
	public struct Touch
	{
		public Vector2 position;
	}

	public static class Input
	{
		public static int touchCount { get { return 0; } }

		public static Touch GetTouch(int index) { throw new ArgumentOutOfRangeException("index", "No touch on the screen."); }
	}
}
