// Stand-in for Unity's Light and Skybox: they hold their settings; nothing is lit or drawn.
namespace UnityEngine
{
	public enum LightType
	{
		Spot,
		Directional,
		Point
	}

	public class Light : Behaviour
	{
		public LightType type = LightType.Point;
		public Texture cookie;
		public float cookieSize = 10f;
	}

	public class Skybox : Behaviour { }
}
