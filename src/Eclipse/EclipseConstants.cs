/*
 * Declares enumerations for quality tiers, shader effects and depth-of-field options, plus an
 * interface through which a type reports its quality level.
 */
using System;

namespace Eclipse
{
	public enum QualityLevel
	{
		/// <summary>
		/// Unknown is zero, so an unassigned QualityLevel field reads as Unknown.
		/// </summary>
		Unknown,
		Level2,
		Level3,
		Level4,
		Level5,
		Cinematic,
	}
	/// <summary>
	/// Eclipse shaders 
	/// </summary>
	public enum EclipseShader
	{
		DepthOfField,
		DepthOfFieldBlur,
		DepthOfFieldBokeh,
		RadialBlur,
		BlendForBloom,
		BlurAndFlares,
		BrightPassFilter,
		ChromaticAberration,
		Crossfade,
		FisheyeShader,
		FXAA3Console,
		LensFlareCreate,
		NoiseShaderRGB,
		NoiseShaderYUV,
		ScreenSpaceAmbientObscurance,
		SeparableBlur,
		ToneMapping,
		Vignetting,
	}
	public interface IQualityLevelProvider
	{
		QualityLevel GetQualityLevel();
	}

	public enum DofResolution : int
	{
		High = 2,
		Medium = 3,
		Low = 4,
	};

	public enum Dof34QualitySetting
	{
		OnlyBackground = 1,
		BackgroundAndForeground = 2,
	};

	public enum DofBlurriness
	{
		Low = 1,
		High = 2,
		VeryHigh = 4,
	};

	[Flags]
	public enum BokehDestination
	{
		Background = 1,
		Foreground = 2,
		/// <summary>
		/// Equals Background | Foreground (1 | 2), so HasFlag is true for either single flag.
		/// </summary>
		BackgroundAndForeground = 3,
	};
}
