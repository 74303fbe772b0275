// Stand-in for UnityEngine.Rigidbody: holds its velocity, drag and whether it is kinematic; nothing simulates.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float drag;
		public bool isKinematic;

		/// <summary>Nothing simulates, so a force moves nothing.</summary>
		public void AddForce(Vector3 force) { }
	}
}
