// Stand-in for the standard-asset image effect FastBloom (in C#): it holds its settings and renders nothing.
using UnityEngine;

public class FastBloomCSharp : PostEffectsBase
{
	public enum Resolution
	{
		Low
	}

	public enum BlurType
	{
		Standard
	}

	public float threshhold = 0.25f;
	public float intensity = 0.75f;
	public float blurSize = 1f;
	public Resolution resolution = Resolution.Low;
	public int blurIterations = 1;
	public BlurType blurType = BlurType.Standard;
	public Shader fastBloomShader;
}
