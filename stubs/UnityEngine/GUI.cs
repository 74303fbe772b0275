// Stand-in for Unity's immediate-mode GUI (GUI, GUIStyle) and GUIText: nothing is drawn; the host presses buttons.
namespace UnityEngine
{
	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
	}

	public static class GUI
	{
		private static string s_pressed;
		private static int s_pressedFrame;

		public static void DrawTexture(Rect position, Texture image) { }

		public static void Label(Rect position, string text) { }

		/// <summary>True in the frame the host pressed the button with this label.</summary>
		public static bool Button(Rect position, string text) { return text == s_pressed && Time.frameCount == s_pressedFrame; }

		/// <summary>The text as it was: the host types nothing into it.</summary>
		public static string TextField(Rect position, string text, int maxLength, GUIStyle style) { return text; }

		public static string TextArea(Rect position, string text, int maxLength, GUIStyle style) { return text; }

		/// <summary>The index of the label the host pressed in this frame, else selected.</summary>
		public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount)
		{
			int pressed = System.Array.IndexOf(texts, s_pressed);
			return pressed >= 0 && Time.frameCount == s_pressedFrame ? pressed : selected;
		}

		internal static void Press(string label)
		{
			s_pressed = label;
			s_pressedFrame = Time.frameCount + 1;
		}
	}

	public class GUIText : Behaviour
	{
		public string text = string.Empty;
		public int fontSize;
	}
}
