// Stand-in for Unity's renderers: they draw nothing; a renderer's bounds is the world box the host gives it.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public Bounds bounds;
	}

	public class MeshRenderer : Renderer { }
}
