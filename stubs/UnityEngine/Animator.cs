// Stand-in for Unity's Animator: it holds the parameters the scripts set; nothing animates.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		private readonly Dictionary<string, bool> m_bools = new Dictionary<string, bool>();

		public void SetBool(string name, bool value) { m_bools[name] = value; }

		public bool GetBool(string name)
		{
			bool value;
			return m_bools.TryGetValue(name, out value) && value;
		}
	}
}
