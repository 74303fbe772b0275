/*
 * Wraps an inherited noise-and-scratches image effect with bindable properties whose values live
 * in private serialized fields. Each setter checks the value through CoreValidator, against a
 * fixed range for the numeric ones. It copies the result to the matching inherited field only when
 * that call returns true. Start resolves the RGB and YUV shaders through ShaderProvider.
 * SynchronizeSettings then copies every stored field to the base class before base.Start runs.
 */
using UnityEngine;

namespace Eclipse
{
    [AddComponentMenu("Lorrorio/Eclipse/Camera Effects/Eclipse Noise And Scratches")]
    [ExecuteInEditMode]
    [System.Serializable]
    public class EclipseNoiseAndScratches : ConvertedNoiseEffect
    {
        #region BINDABLE PROPERTIES
        public bool Monochrome
        {
            get { return _monochrome; }
            set
            {
                if (!CoreValidator.Different(ref _monochrome, value))
                    return;

                // The lower-case field belongs to the base effect. The underscore field is the
                // serialized copy that SynchronizeSettings applies again at Start.
                monochrome = _monochrome;
            }
        }
        [BindProperty("Monochrome")]
        [SerializeField]
        private bool _monochrome = true;

        public float GrainIntensityMin
        {
            get { return _grainIntensityMin; }
            set
            {
                // Checked against 0 to 5, the same range as the inspector slider.
                if (!CoreValidator.Clamp(ref _grainIntensityMin, value, 0.0f, 5.0f))
                    return;

                grainIntensityMin = _grainIntensityMin;
            }
        }
        [BindProperty("GrainIntensityMin")]
        [Range(0.0f, 5.0f)]
        [SerializeField]
        private float _grainIntensityMin = 0.1f;

        public float GrainIntensityMax
        {
            get { return _grainIntensityMax; }
            set
            {
                // Each bound is checked only against 0 to 5, not against GrainIntensityMin, so the
                // minimum can end up above the maximum.
                if (!CoreValidator.Clamp(ref _grainIntensityMax, value, 0.0f, 5.0f))
                    return;

                grainIntensityMax = _grainIntensityMax;
            }
        }
        [BindProperty("GrainIntensityMax")]
        [Range(0.0f, 5.0f)]
        [SerializeField]
        private float _grainIntensityMax = 0.2f;

        public float GrainSize
        {
            get { return _grainSize; }
            set
            {
                // The lower bound here is 0.1 rather than 0, matching the slider.
                if (!CoreValidator.Clamp(ref _grainSize, value, 0.1f, 50.0f))
                    return;

                grainSize = _grainSize;
            }
        }
        [BindProperty("GrainSize")]
        [Range(0.1f, 50.0f)]
        [SerializeField]
        private float _grainSize = 2.0f;

        public float ScratchIntensityMin
        {
            get { return _scratchIntensityMin; }
            set
            {
                if (!CoreValidator.Clamp(ref _scratchIntensityMin, value, 0.0f, 5.0f))
                    return;

                scratchIntensityMin = _scratchIntensityMin;
            }
        }
        [BindProperty("ScratchIntensityMin")]
        [Range(0.0f, 5.0f)]
        [SerializeField]
        private float _scratchIntensityMin = 0.05f;

        public float ScratchIntensityMax
        {
            get { return _scratchIntensityMax; }
            set
            {
                // As with the grain bounds, the scratch minimum and maximum are checked
                // independently.
                if (!CoreValidator.Clamp(ref _scratchIntensityMax, value, 0.0f, 5.0f))
                    return;

                scratchIntensityMax = _scratchIntensityMax;
            }
        }
        [BindProperty("ScratchIntensityMax")]
        [Range(0.0f, 5.0f)]
        [SerializeField]
        private float _scratchIntensityMax = 0.25f;

        public float ScratchFPS
        {
            get { return _scratchFPS; }
            set
            {
                // Checked against 1 to 30, so the stored rate is never zero or negative.
                if (!CoreValidator.Clamp(ref _scratchFPS, value, 1.0f, 30.0f))
                    return;

                scratchFPS = _scratchFPS;
            }
        }
        [BindProperty("ScratchFPS")]
        [Range(1.0f, 30.0f)]
        [SerializeField]
        private float _scratchFPS = 10.0f;

        public float ScratchJitter
        {
            get { return _scratchJitter; }
            set
            {
                if (!CoreValidator.Clamp(ref _scratchJitter, value, 0.0f, 1.0f))
                    return;

                scratchJitter = _scratchJitter;
            }
        }
        [BindProperty("ScratchJitter")]
        [Range(0.0f, 1.0f)]
        [SerializeField]
        private float _scratchJitter = 0.01f;

        public Texture GrainTexture
        {
            get { return _grainTexture; }
            set
            {
                // Textures go through CoreValidator.Different, so assigning the same texture again
                // leaves the base field untouched.
                if (!CoreValidator.Different(ref _grainTexture, value))
                    return;

                grainTexture = _grainTexture;
            }
        }
        [BindProperty("GrainTexture")]
        [SerializeField]
        private Texture _grainTexture;

        public Texture ScratchTexture
        {
            get { return _scratchTexture; }
            set
            {
                if (!CoreValidator.Different(ref _scratchTexture, value))
                    return;

                scratchTexture = _scratchTexture;
            }
        }
        [BindProperty("ScratchTexture")]
        [SerializeField]
        private Texture _scratchTexture;
        #endregion

        #region PRIVATE SERIALIZED FIELDS =============================================================================
        /// <summary>
        /// Hidden serialized shader slots. CheckShader receives each one by reference together with
        /// the ShaderProvider shader, and its result is assigned to the base shader field.
        /// </summary>
        [SerializeField, HideInInspector]
        private Shader _shaderRGB;

        [SerializeField, HideInInspector]
        private Shader _shaderYUV;
        #endregion

        #region MESSAGES ==============================================================================================
        /// <summary>
        /// Order matters: shaders and settings are pushed to the base fields before base.Start
        /// runs.
        /// </summary>
        protected override void Start()
        {
            shaderRGB = CheckShader(ref _shaderRGB, ShaderProvider.Instance[EclipseShader.NoiseShaderRGB]);
            shaderYUV = CheckShader(ref _shaderYUV, ShaderProvider.Instance[EclipseShader.NoiseShaderYUV]);

            SynchronizeSettings();
            base.Start();
        }
        #endregion

        #region PROTECTED METHODS =====================================================================================
        /// <summary>
        /// Copies every stored field to the base effect at once, without the setters' change
        /// checks. This lets deserialized values reach the effect at Start.
        /// </summary>
        protected override void SynchronizeSettings()
        {
            monochrome = _monochrome;
            grainIntensityMin = _grainIntensityMin;
            grainIntensityMax = _grainIntensityMax;
            grainSize = _grainSize;
            scratchIntensityMin = _scratchIntensityMin;
            scratchIntensityMax = _scratchIntensityMax;
            scratchFPS = _scratchFPS;
            scratchJitter = _scratchJitter;
            grainTexture = _grainTexture;
            scratchTexture = _scratchTexture;
        }
        #endregion
    }
}
