// Stand-in for Unity's renderers: they draw nothing; a renderer's bounds is the world box the host gives it.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public Bounds bounds;

		public Material[] sharedMaterials = new Material[0];

		/// <summary>The renderer's own materials; setting them sets its shared ones, as Unity does.</summary>
		public Material[] materials { get { return sharedMaterials; } set { sharedMaterials = value; } }
	}

	public class MeshRenderer : Renderer { }
}
