/*
 * Exposes an inherited vignetting effect through bindable properties for intensity, blurred
 * corners and blur distance. Each value is stored in a serialized field and copied to the base
 * field only when CoreValidator.Different returns true. Start hands the three serialized shaders
 * to the base, synchronizes the settings, sets chromatic aberration to zero, and then lets the
 * base start.
 */
using UnityEngine;

namespace Eclipse
{
    [AddComponentMenu("Lorrorio/Eclipse/Camera Effects/Eclipse Vignette")]
    [ExecuteInEditMode]
    [System.Serializable]
    public class EclipseVignette : ConvertedVignetting
    {
        #region BINDABLE PROPERTIES
        public float Intensity
        {
            get { return _intensity; }
            set
            {
                if (!CoreValidator.Different(ref _intensity, value))
                    return;

                intensity = _intensity;
            }
        }
        [BindProperty("Intensity")]
        [SerializeField]
        protected float _intensity = 0.375f;

        /// <summary>
        /// BlurredCorners maps to the base field blur, and BlurDistance maps to blurSpread.
        /// </summary>
        public float BlurredCorners
        {
            get { return _blurredCorners; }
            set
            {
                if (!CoreValidator.Different(ref _blurredCorners, value))
                    return;

                blur = _blurredCorners;
            }
        }
        [BindProperty("BlurredCorners")]
        [SerializeField]
        protected float _blurredCorners = 0.0f;

        public float BlurDistance
        {
            get { return _blurDistance; }
            set
            {
                if (!CoreValidator.Different(ref _blurDistance, value))
                    return;

                blurSpread = _blurDistance;
            }
        }
        [BindProperty("BlurDistance")]
        [SerializeField]
        protected float _blurDistance = 0.75f;
        #endregion

        #region SERIALIZED PRIVATE FIELDS
        [SerializeField, HideInInspector]
        protected Shader _vignetteShader;

        [SerializeField, HideInInspector]
        protected Shader _separableBlurShader;

        [SerializeField, HideInInspector]
        protected Shader _chromaticAberrationShader;
        #endregion

        #region MESSAGES ==============================================================================================
        /// <summary>
        /// No property here sets chromatic aberration, so it is forced to zero on every Start,
        /// after the settings are copied and before base.Start.
        /// </summary>
        protected override void Start()
        {
            vignetteShader = _vignetteShader;
            separableBlurShader = _separableBlurShader;
            chromAberrationShader = _chromaticAberrationShader;

            SynchronizeSettings();

            chromaticAberration = 0.0f;

            base.Start();
        }
        #endregion

        #region PROTECTED METHODS =====================================================================================
        /// <summary>
        /// Leaves chromaticAberration alone, so only Start sets it.
        /// </summary>
        protected override void SynchronizeSettings()
        {
            intensity = _intensity;
            blur = _blurredCorners;
            blurSpread = _blurDistance;
        }
        #endregion
    }
}
