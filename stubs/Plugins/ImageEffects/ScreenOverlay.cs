// Stand-in for Unity's standard-asset image effect ScreenOverlay (a texture blended over the image): it holds its settings and renders nothing.
using UnityEngine;

public class ScreenOverlay : PostEffectsBase
{
	public enum OverlayBlendMode
	{
		Multiply
	}

	public OverlayBlendMode blendMode = OverlayBlendMode.Multiply;
	public float intensity = 1f;
	public Texture2D texture;
	public Shader overlayShader;
}
