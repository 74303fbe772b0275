// Stand-in for Unity's SphereCollider: a collider holding its values, as Collider does.
namespace UnityEngine
{
	public class SphereCollider : Collider { }
}
