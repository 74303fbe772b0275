/*
 * Radial-blur camera effect that runs a shader material over the image one or more times.
 * Intensity, blur strength and pass count are bindable properties checked by CoreValidator against
 * fixed ranges. Start resolves the shader through ShaderProvider and creates the material. Apply
 * sets the shader parameters and blits through the material _passes times, alternating between two
 * temporary textures when more than one pass is requested. It returns false when no material
 * exists.
 */
using System;
using UnityEngine;

namespace Eclipse
{
    [AddComponentMenu("Lorrorio/Eclipse/Camera Effects/Eclipse Radial Blur")]
    [ExecuteInEditMode]
    [Serializable]
    public class EclipseRadialBlur : CameraEffectBase
    {
        #region BINDABLE PROPERTIES ===================================================================================
        public float Intensity
        {
            get { return _intensity; }
            // The validator's result is ignored here because Apply reads _intensity on every call,
            // so nothing else needs updating.
            set { CoreValidator.Clamp(ref _intensity, value, 0.0f, 1.0f); }
        }
        [BindProperty("Intensity")]
        [Range(0.0f, 1.0f)]
        [SerializeField]
        private float _intensity = 1.0f;

        public float BlurStrength
        {
            get { return _blurStrength; }
            // Same pattern as Intensity; Apply reads the value on every call.
            set { CoreValidator.Clamp(ref _blurStrength, value, 0.0f, 1.0f); }
        }
        [BindProperty("BlurStrength")]
        [Range(0.0f, 1.0f)]
        [SerializeField]
        private float _blurStrength = 0.5f;

        public int Passes
        {
            get { return _passes; }
            // Checked against 1 to 10. A value of 1 takes the single direct blit in Apply.
            set { CoreValidator.Clamp(ref _passes, value, 1, 10); }
        }
        [BindProperty("Passes")]
        [Range(1, 10)]
        [SerializeField]
        private int _passes = 4;
        #endregion

        #region PRIVATE SERIALIZED FIELDS =============================================================================
        [SerializeField, HideInInspector]
        private Shader _radialBlurShader;
        #endregion

        #region PRIVATE FIELDS ========================================================================================
        /// <summary>
        /// Created by CheckShaderAndCreateMaterial in Start and destroyed in OnDestroy. While it is
        /// null, Apply writes nothing and returns false.
        /// </summary>
        private Material _material;
        #endregion
        
        #region MESSAGES ==============================================================================================
        private void Start()
        {
            CheckShaderAndCreateMaterial(ref _radialBlurShader, ShaderProvider.Instance[EclipseShader.RadialBlur], ref _material);
        }

        private void OnDestroy()
        {
            if (_material != null)
                DestroyImmediate(_material);
        }
        #endregion
        
        #region CameraEffect implementation ===========================================================================
        public override bool Apply(RenderTexture source, RenderTexture destination)
        {
            if (_material == null)
                return false;

            _material.SetFloat("_Intensity", _intensity);
            _material.SetFloat ("_BlurStrength", _blurStrength);

            // A single pass blits straight from source to destination without temporary textures.
            if (_passes == 1)
            {
                Graphics.Blit(source, destination, _material);
            }
            else
            {
                // The total number of blits always equals _passes: one into rtA, _passes - 2 from
                // rtA into rtB and swapped, and one out to destination. For example, _passes = 4
                // gives 1 + 2 + 1 = 4 blits.
                RenderTexture rtA = RenderTexture.GetTemporary(source.width, source.height);
                RenderTexture rtB = RenderTexture.GetTemporary(source.width, source.height);

                Graphics.Blit(source, rtA, _material);

                for (int i = 2; i < _passes; i++)
                {
                    // Each iteration blurs rtA into rtB and then swaps them, so rtA always holds
                    // the latest result.
                    Graphics.Blit(rtA, rtB, _material);
                    RenderTexture rtSwap = rtA;
                    rtA = rtB;
                    rtB = rtSwap;
                }

                Graphics.Blit(rtA, destination, _material);
                // The temporary textures must be released on every multi-pass call, or the pool
                // grows each frame.
                RenderTexture.ReleaseTemporary(rtA);
                RenderTexture.ReleaseTemporary(rtB);

            }

            return true;
        }
        #endregion
    }
}
