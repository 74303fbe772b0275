// Stand-in for UnityEngine.Gizmos, the editor's scene-view drawing: it draws nothing.
namespace UnityEngine
{
	public static class Gizmos
	{
		public static Color color;

		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }

		public static void DrawIcon(Vector3 center, string name) { }

		public static void DrawWireCube(Vector3 center, Vector3 size) { }

		public static void DrawWireSphere(Vector3 center, float radius) { }
	}
}
