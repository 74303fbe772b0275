// Stand-in for Unity's Animator: it holds the parameters the scripts set; nothing animates.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		/// <summary>
		/// Any name works here; Unity warns about parameters its controller lacks.
		/// </summary>
		private readonly Dictionary<string, bool> m_bools = new Dictionary<string, bool>();
		private readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();

		public void SetFloat(string name, float value) { m_floats[name] = value; }

		public float GetFloat(string name)
		{
			float value;
			return m_floats.TryGetValue(name, out value) ? value : 0f;
		}

		public void SetBool(string name, bool value) { m_bools[name] = value; }

		public bool GetBool(string name)
		{
			bool value;
			return m_bools.TryGetValue(name, out value) && value;
		}
	}
}
