// Stand-in for Unity's standard-asset image effect NoiseEffect (film grain and scratches): it holds its settings and renders nothing.
using UnityEngine;

public class NoiseEffect : PostEffectsBase
{
	public bool monochrome = true;
	public float grainIntensityMin = 0.1f;
	public float grainIntensityMax = 0.2f;
	public float grainSize = 2f;
	public float scratchIntensityMin = 0.05f;
	public float scratchIntensityMax = 0.25f;
	public float scratchFPS = 10f;
	public float scratchJitter = 0.01f;
	public Texture2D grainTexture;
	public Texture2D scratchTexture;
	public Shader shaderRGB;
	public Shader shaderYUV;
}
