// Stand-in for Unity's SkinnedMeshRenderer: a renderer holding its materials, drawing nothing.
namespace UnityEngine
{
	public class SkinnedMeshRenderer : Renderer { }
}
