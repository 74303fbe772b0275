/*
 * Draws up to three blits per frame. An optional chromatic-aberration pass goes into a full-size
 * temporary, an optional blur of that result goes into a half-size temporary, and the vignette
 * pass runs from the image to the destination with the blur bound as _VignetteTex. The materials
 * are only set in Start, through CheckShaderAndCreateMaterial, and until then Apply returns false
 * without drawing. A material left null skips its own pass.
 */
using UnityEngine;

namespace Eclipse
{
    /// <summary>
    /// Darkens the image's corners by intensity as a camera effect; with blur above 0 the corners
    /// also blur, spread over blurSpread, and with chromaticAberration above 0 the colours split
    /// toward the edges first.
    /// </summary>
    public class ConvertedVignetting : CameraEffectBase
    {
        public float intensity = 0.375f;
        public float blur = 0.0f;
        public float blurSpread = 0.75f;
        public float chromaticAberration = 0.0f;
        public Shader vignetteShader;
        public Shader separableBlurShader;
        public Shader chromAberrationShader;

        private Material _vignetteMaterial;
        private Material _separableBlurMaterial;
        private Material _chromAberrationMaterial;

        protected virtual void Start()
        {
            CheckShaderAndCreateMaterial(ref vignetteShader, ShaderProvider.Instance[EclipseShader.Vignetting], ref _vignetteMaterial);
            CheckShaderAndCreateMaterial(ref separableBlurShader, ShaderProvider.Instance[EclipseShader.SeparableBlur], ref _separableBlurMaterial);
            CheckShaderAndCreateMaterial(ref chromAberrationShader, ShaderProvider.Instance[EclipseShader.ChromaticAberration], ref _chromAberrationMaterial);
        }

        public override bool Apply(RenderTexture source, RenderTexture destination)
        {
            if (_vignetteMaterial == null)
                return false;

            // image stays the caller's source unless the aberration pass replaces it; the release
            // at the end compares against source, so only the temporary is given back.
            RenderTexture image = source;
            if (chromaticAberration > 0.0f && _chromAberrationMaterial != null)
            {
                image = RenderTexture.GetTemporary(source.width, source.height);
                _chromAberrationMaterial.SetFloat("_ChromaticAberration", chromaticAberration);
                Graphics.Blit(source, image, _chromAberrationMaterial);
            }

            RenderTexture blurred = null;
            if (blur > 0.0f && _separableBlurMaterial != null)
            {
                // Half resolution with integer division: a 1920x1080 source blurs into 960x540,
                // and a width of 1919 gives 959.
                blurred = RenderTexture.GetTemporary(source.width / 2, source.height / 2);
                _separableBlurMaterial.SetFloat("_BlurSpread", blurSpread);
                Graphics.Blit(image, blurred, _separableBlurMaterial);
            }

            _vignetteMaterial.SetFloat("_Intensity", intensity);
            _vignetteMaterial.SetFloat("_Blur", blur);
            // With blur at 0 or no blur material, blurred is null and null is bound here, with
            // _Blur set to that same blur value.
            _vignetteMaterial.SetTexture("_VignetteTex", blurred);
            Graphics.Blit(image, destination, _vignetteMaterial);

            // The temporaries are released only after the final blit has read them.
            if (blurred != null)
                RenderTexture.ReleaseTemporary(blurred);
            if (image != source)
                RenderTexture.ReleaseTemporary(image);
            return true;
        }
    }
}
