// Stand-in for Unity's Material: a named asset that holds its shader and the values set on it; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		/// <summary>The renderer whose own copy this is (Renderer.materials makes one per material).</summary>
		internal Renderer instanceOf;

		/// <summary>Unity 4 makes a material from shader source; there is no shader here.</summary>
		public Material(string contents) { }

		public Material(Material source) { name = source.name; shader = source.shader; }

		private readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();
		private readonly Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();

		public Shader shader;

		public Material(Shader shader) { this.shader = shader; }

		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		public void SetFloat(string propertyName, float value) { m_floats[propertyName] = value; }

		public float GetFloat(string propertyName)
		{
			float value;
			return m_floats.TryGetValue(propertyName, out value) ? value : 0f;
		}

		public void SetTexture(string propertyName, Texture texture) { m_textures[propertyName] = texture; }

		public Texture GetTexture(string propertyName)
		{
			Texture texture;
			return m_textures.TryGetValue(propertyName, out texture) ? texture : null;
		}
	}
}
