// Stand-in for UnityEngine.Rigidbody: holds its velocity and drag; nothing simulates.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float drag;
	}
}
