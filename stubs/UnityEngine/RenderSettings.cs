// Stand-in for Unity's RenderSettings: the scene's fog switch, held; nothing is rendered.
namespace UnityEngine
{
	public static class RenderSettings
	{
		public static bool fog;
	}
}
