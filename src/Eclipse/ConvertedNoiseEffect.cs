using UnityEngine;

namespace Eclipse
{
    /// <summary>
    /// Film grain and scratches as a camera effect. Each frame the grain takes a new intensity between
    /// its min and max; the scratches change scratchFPS times a second, shifted by up to
    /// scratchJitter. Monochrome noise uses the YUV shader, colour noise the RGB one.
    /// </summary>
    public class ConvertedNoiseEffect : CameraEffectBase
    {
        public bool monochrome = true;
        public float grainIntensityMin = 0.1f;
        public float grainIntensityMax = 0.2f;
        public float grainSize = 2.0f;
        public float scratchIntensityMin = 0.05f;
        public float scratchIntensityMax = 0.25f;
        public float scratchFPS = 10.0f;
        public float scratchJitter = 0.01f;
        public Texture grainTexture;
        public Texture scratchTexture;
        public Shader shaderRGB;
        public Shader shaderYUV;

        private Material _materialRGB;
        private Material _materialYUV;
        private float _nextScratchTime;
        private float _scratchIntensity;
        private float _scratchOffset;

        protected virtual void Start()
        {
            CheckShaderAndCreateMaterial(ref shaderRGB, ShaderProvider.Instance[EclipseShader.NoiseShaderRGB], ref _materialRGB);
            CheckShaderAndCreateMaterial(ref shaderYUV, ShaderProvider.Instance[EclipseShader.NoiseShaderYUV], ref _materialYUV);
        }

        public override bool Apply(RenderTexture source, RenderTexture destination)
        {
            Material material = monochrome ? _materialYUV : _materialRGB;
            if (material == null)
                return false;

            if (Time.time >= _nextScratchTime)
            {
                _nextScratchTime = Time.time + 1.0f / scratchFPS;
                _scratchIntensity = Random.Range(scratchIntensityMin, scratchIntensityMax);
                _scratchOffset = Random.Range(-scratchJitter, scratchJitter);
            }

            material.SetTexture("_GrainTex", grainTexture);
            material.SetTexture("_ScratchTex", scratchTexture);
            material.SetFloat("_GrainIntensity", Random.Range(grainIntensityMin, grainIntensityMax));
            material.SetFloat("_GrainSize", grainSize);
            material.SetFloat("_ScratchIntensity", _scratchIntensity);
            material.SetFloat("_ScratchOffset", _scratchOffset);
            Graphics.Blit(source, destination, material);
            return true;
        }
    }
}
