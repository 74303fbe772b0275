// Stand-in for Unity's textures: blank assets, nothing is drawn.
namespace UnityEngine
{
	public class Texture : Object { }

	public class Texture2D : Texture { }
}
