// Stand-in for Unity's built-in components and assets used by the scripts; they hold their values and render nothing.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		/// <summary>The enabled cameras of the active objects.</summary>
		public static Camera[] allCameras { get { return FindObjectsOfType<Camera>(); } }

		/// <summary>The camera rendering now, while its scripts get the render messages; null outside them.</summary>
		public static Camera current { get; internal set; }

		public static void SetupCurrent(Camera cur) { current = cur; }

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

		/// <summary>The vertical field of view, in degrees.</summary>
		public float fieldOfView = 60f;

		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;

		/// <summary>Where on the screen the camera draws, in fractions of the screen.</summary>
		public Rect rect = new Rect(0f, 0f, 1f, 1f);

		public float aspect { get { return rect.width * Screen.width / (rect.height * Screen.height); } }

		private float TanHalfFov() { return (float)System.Math.Tan(fieldOfView * System.Math.PI / 360.0); }

		/// <summary>
		/// x and y from 0 to 1 across the view, z the distance in front of the camera. A point behind the camera
		/// gets a negative z and mirrored x and y, as in Unity.
		/// </summary>
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float height = TanHalfFov();
			return new Vector3(0.5f + 0.5f * p.x / (p.z * height * aspect), 0.5f + 0.5f * p.y / (p.z * height), p.z);
		}

		/// <summary>In pixels from the screen's bottom left, inside the camera's rect; z as in WorldToViewportPoint.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3((rect.x + v.x * rect.width) * Screen.width, (rect.y + v.y * rect.height) * Screen.height, v.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			return new Vector3((position.x / Screen.width - rect.x) / rect.width, (position.y / Screen.height - rect.y) / rect.height, position.z);
		}

		/// <summary>The point z in front of the camera that shows at the screen point x, y.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 v = ScreenToViewportPoint(position);
			float height = TanHalfFov();
			Vector3 p = new Vector3((2f * v.x - 1f) * v.z * height * aspect, (2f * v.y - 1f) * v.z * height, v.z);
			return transform.position + transform.rotation * p;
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
