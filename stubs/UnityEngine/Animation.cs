// Stand-in for Unity's legacy Animation: it holds its clip; nothing animates.
namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float length;
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
	}
}
