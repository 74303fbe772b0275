/*
 * Adds a film-grain, sepia-overlay and bloom image-effect stack to this object when the promo
 * controller reports the "COPS" promo active, and removes it again when isActive is cleared. Start
 * reads the promo flag once. After that, Update compares isActive with m_activated each frame, so
 * setting isActive from outside switches the effects on or off on the next frame.
 */
using UnityEngine;


public class AddPostRenderEffects : MonoBehaviour
{
	/// <summary>
	/// Records whether the effect components were added, so Update acts only when isActive changes
	/// rather than adding or destroying components every frame.
	/// </summary>
	private bool m_activated;
	public bool isActive;

	private void Start()
	{
		isActive = SingletonBehaviour<PromoController>.instance.GetPromoActive("COPS");
		
		if (isActive)
		{
			ActivateFilters();
		}
	}

	private void Update()
	{
		if (isActive && !m_activated)
		{
			ActivateFilters();
		}
		else if (!isActive && m_activated)
		{
			DeactivateFilters();
		}
	}

	private void DeactivateFilters()
	{
		// Destroy is deferred until the end of the frame, so these components still exist for the
		// rest of the current one.
		Destroy(gameObject.GetComponent<ScreenOverlay>());
		Destroy(gameObject.GetComponent<FastBloomCSharp>());
		Destroy(gameObject.GetComponent<NoiseEffect>());

		m_activated = false;
	}

	private void ActivateFilters()
	{
		NoiseEffect noiseEffect = gameObject.AddComponent<NoiseEffect>();
		noiseEffect.shaderRGB = Shader.Find("Hidden/Noise Shader RGB");
		noiseEffect.shaderYUV = Shader.Find("Hidden/Noise Shader YUV");
		noiseEffect.grainTexture  = Resources.Load("FilterTextures/NoiseEffectGrain_2", typeof(Texture2D)) as Texture2D;
		noiseEffect.scratchTexture  = Resources.Load("FilterTextures/NoiseEffectScratch_3", typeof(Texture2D)) as Texture2D;
		noiseEffect.monochrome = true;
		noiseEffect.grainIntensityMin = 0.1f;
		noiseEffect.grainIntensityMax = 0.25f;
		noiseEffect.grainSize = 0.65f;
		noiseEffect.scratchIntensityMin = 0.05f;
		noiseEffect.scratchIntensityMax = 0.25f;
		noiseEffect.scratchFPS = 10f;
		noiseEffect.scratchJitter = 0.01f;

		ScreenOverlay screenOverlay = gameObject.GetOrAddComponent<ScreenOverlay>();
		screenOverlay.blendMode = ScreenOverlay.OverlayBlendMode.Multiply;
		screenOverlay.intensity = 1;
		screenOverlay.texture  = Resources.Load("FilterTextures/tex_sepia", typeof(Texture2D)) as Texture2D;
		screenOverlay.overlayShader = Shader.Find("Hidden/BlendModesOverlay");

		FastBloomCSharp fastBloomCSharp = gameObject.GetOrAddComponent<FastBloomCSharp>();
		fastBloomCSharp.threshhold = 0f;
		fastBloomCSharp.intensity = 0.7f;
		fastBloomCSharp.blurSize= 1f;
		fastBloomCSharp.resolution = FastBloomCSharp.Resolution.Low;
		fastBloomCSharp.blurIterations = 1;
		fastBloomCSharp.blurType = FastBloomCSharp.BlurType.Standard;
		fastBloomCSharp.fastBloomShader = Shader.Find("Hidden/FastBloom");

		m_activated = true;
	}
}
