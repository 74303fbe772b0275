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

		/// <summary>The vertical field of view, in degrees.</summary>
		public float fieldOfView = 60f;

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>
		/// x and y from 0 to 1 across the view, z the distance in front of the camera. A point behind the camera
		/// gets a negative z and mirrored x and y, as in Unity.
		/// </summary>
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float height = (float)System.Math.Tan(fieldOfView * System.Math.PI / 360.0);
			return new Vector3(0.5f + 0.5f * p.x / (p.z * height * aspect), 0.5f + 0.5f * p.y / (p.z * height), p.z);
		}

		/// <summary>
		/// The point at screen pixel x, y and distance z in front of the camera: the inverse of WorldToViewportPoint.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float height = (float)System.Math.Tan(fieldOfView * System.Math.PI / 360.0);
			float x = (2f * position.x / Screen.width - 1f) * position.z * height * aspect;
			float y = (2f * position.y / Screen.height - 1f) * position.z * height;
			return transform.position + transform.rotation * new Vector3(x, y, position.z);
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
