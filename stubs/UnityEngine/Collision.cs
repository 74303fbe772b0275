// Stand-in for Unity's Collision: what OnCollisionEnter / OnCollisionExit receive; nothing simulates, the host or a test sends it.
namespace UnityEngine
{
	public class Collision
	{
	}
}
