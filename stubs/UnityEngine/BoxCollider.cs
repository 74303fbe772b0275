// Stand-in for Unity's BoxCollider: a collider holding its enabled state, as Collider does.
namespace UnityEngine
{
	public class BoxCollider : Collider { }
}
