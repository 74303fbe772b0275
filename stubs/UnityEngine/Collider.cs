// Stand-in for Unity's Collider: it holds whether it is enabled (what makes an NGUI button take taps), whether it is
// a trigger and the world box the scene gives it, which Physics.Raycast meets.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Bounds bounds;
	}
}
