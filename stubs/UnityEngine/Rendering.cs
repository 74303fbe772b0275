// Stand-in for Unity's render textures, shaders and Graphics.Blit: plain, nothing is drawn.
namespace UnityEngine
{
	public enum RenderTextureFormat
	{
		ARGB32
	}

	public class RenderTexture : Texture
	{
		public readonly int width;
		public readonly int height;
		public readonly int depth;
		public readonly RenderTextureFormat format;

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format = RenderTextureFormat.ARGB32)
		{
			this.width = width;
			this.height = height;
			this.depth = depth;
			this.format = format;
		}

		public static RenderTexture GetTemporary(int width, int height) { return new RenderTexture(width, height, 0); }

		public static void ReleaseTemporary(RenderTexture temp) { }
	}

	public class Shader : Object
	{
		/// <summary>The renderer is plain, so it has every shader: one of that name.</summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest) { }

		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
	}
}
