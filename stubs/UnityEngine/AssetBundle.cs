// Stand-in for UnityEngine.AssetBundle: the scenes and prefabs a bundle carries are not part of the project, so it holds none.
using System;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		public bool Contains(string name) { return false; }

		public Object Load(string name, Type type) { return null; }
	}
}
