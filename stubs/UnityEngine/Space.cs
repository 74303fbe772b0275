// Stand-in for Unity's Space: whether a transform turns about its own axes or the world's.
namespace UnityEngine
{
	public enum Space
	{
		World,
		Self
	}
}
