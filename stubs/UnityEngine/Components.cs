// Stand-in for Unity's built-in components and assets used by the scripts; they hold their values and render nothing.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera camera = go.GetComponent<Camera>();
					if (camera != null && camera.enabled) return camera;
				}
				return null;
			}
		}
	}

	public class AudioListener : Behaviour
	{
		/// <summary>Pauses every AudioSource but those set to ignore it.</summary>
		public static bool pause;
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }

		public byte[] bytes { get; internal set; }
	}
}
