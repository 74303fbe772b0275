// Stand-in for Unity's CharacterController and ControllerColliderHit: it lands on the colliders' world boxes below it and
// collides with nothing else; the host or a test sends the hits.
namespace UnityEngine
{
	public class CharacterController : Collider
	{
		/// <summary>How far above its feet (its position) it looks for the ground, as Unity's skin width.</summary>
		public float skinWidth = 0.08f;

		/// <summary>Whether the last move ended on ground.</summary>
		public bool isGrounded { get; private set; }

		/// <summary>The speed of the last move.</summary>
		public Vector3 velocity { get; private set; }

		/// <summary>Moves by motion; a move down or level stops on the first box top it meets.</summary>
		public void Move(Vector3 motion)
		{
			Vector3 from = transform.position, to = from + motion;
			RaycastHit ground = new RaycastHit();
			isGrounded = motion.y <= 0f && Physics.Raycast(new Ray(new Vector3(to.x, from.y + skinWidth, to.z), Vector3.down), out ground, skinWidth - motion.y);
			if (isGrounded) to.y = from.y + skinWidth - ground.distance;
			velocity = Time.deltaTime > 0f ? (to - from) * (1f / Time.deltaTime) : Vector3.zero;
			transform.position = to;
		}
	}

	/// <summary>What a moving controller touched; the host or a test sends it as OnControllerColliderHit.</summary>
	public class ControllerColliderHit
	{
		public Collider collider;

		public GameObject gameObject { get { return collider.gameObject; } }
	}
}
