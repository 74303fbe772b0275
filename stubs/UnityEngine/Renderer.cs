// Stand-in for Unity's renderers: they draw nothing; a renderer's bounds is the world box the host gives it, enabled whether it would show.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public Bounds bounds;
		public bool enabled = true;

		private Material[] m_materials = new Material[0];

		public Material sharedMaterial
		{
			get { return m_materials.Length > 0 ? m_materials[0] : null; }
			set
			{
				if (m_materials.Length == 0) m_materials = new Material[1];
				m_materials[0] = value;
			}
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])m_materials.Clone(); }
			set { m_materials = (Material[])value.Clone(); }
		}

		/// <summary>
		/// As in Unity, reading gives the renderer its own copy of each material, named "&lt;name&gt; (Instance)", made
		/// once per material it is given.
		/// </summary>
		public Material[] materials
		{
			get
			{
				for (int i = 0; i < m_materials.Length; i++)
				{
					Material m = m_materials[i];
					if (m != null && m.instanceOf != this)
						m_materials[i] = new Material(m) { name = m.name + " (Instance)", instanceOf = this };
				}
				return (Material[])m_materials.Clone();
			}
			set { m_materials = (Material[])value.Clone(); }
		}
	}

	public class MeshRenderer : Renderer { }
}
