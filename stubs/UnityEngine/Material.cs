// Stand-in for UnityEngine.Material: a named asset a renderer draws with; it holds its name and renders nothing.
namespace UnityEngine
{
	public class Material : Object
	{
		/// <summary>The renderer whose own copy this is (Renderer.materials makes one per material).</summary>
		internal Renderer instanceOf;

		/// <summary>Unity 4 makes a material from shader source; there is no shader here.</summary>
		public Material(string contents) { }

		public Material(Material source) { name = source.name; }
	}
}
