// Stand-in for Unity's Collider: it holds whether it is enabled, which is what makes an NGUI button take taps.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
	}
}
