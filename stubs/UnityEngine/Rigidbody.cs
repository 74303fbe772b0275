// Stand-in for UnityEngine.Rigidbody: holds its velocity; nothing simulates.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
	}
}
