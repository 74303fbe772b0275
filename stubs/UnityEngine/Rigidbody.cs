// Stand-in for UnityEngine.Rigidbody: holds its velocity, drag and whether it is kinematic; nothing simulates.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float drag;
		public bool isKinematic;
	}
}
