/*
 * Crossfades between PreviousCamera and this object's camera by snapshotting each camera's
 * rendered image and blending the two snapshots through a shader material. BeginTransition takes
 * the duration from this object's animation clip length (default two seconds) and decides which
 * cameras render. It then hooks the previous camera's pre-cull and render-image callbacks through
 * forwarder components. Each frame, Update either stops the transition once the end time passes or
 * calls SetupCameras again. At cinematic quality both cameras render every frame and the blend is
 * drawn after the second render. Otherwise the cameras take turns at a reduced viewport, and every
 * render draws the blend.
 */
using System;
using UnityEngine;

namespace Eclipse
{
    public class Crossfader : CameraTransition
    {
        #region PUBLIC FIELDS =========================================================================================
        /// <summary>
        /// Passed to the shader as _NextAlpha together with the current camera's snapshot.
        /// DrawBlendedFrame clamps it to 0..1 again.
        /// </summary>
        [Range(0.0f, 1.0f)]
        public float Alpha;
        #endregion

        #region PRIVATE FIELDS ========================================================================================
        private string _shaderName = "Lorrorio/Eclipse/Transition/Crossfade";
        /// <summary>
        /// Used as the transition length unless this object's Animation has a clip. A clip of
        /// length 0 makes the next Update stop the transition.
        /// </summary>
        private float _duration = 2.0f;
        /// <summary>
        /// Set by BeginTransition to Time.time + _duration. Update stops the transition on the
        /// first frame at or past it.
        /// </summary>
        private float _endTime = float.MaxValue;
        private Material _transitionMaterial;
        /// <summary>
        /// Last image of each camera, kept across frames. In alternating mode the blend pairs a
        /// fresh image of one camera with the other camera's image from the previous frame. Each is
        /// reallocated when the source size changes and destroyed in EndTransition.
        /// </summary>
        private RenderTexture _previousCameraFrame;
        private RenderTexture _currentCameraFrame;

        // Quality related stuff
        [Range(0.1f, 1.0f)]
        public float CurrentCameraResolution = 1.0f;

        /// <summary>
        /// Viewport fraction used for each camera outside cinematic quality. For example, 0.5 sets
        /// the camera's rect to (0, 0, 0.5, 0.5) before it culls.
        /// </summary>
        [Range(0.1f, 1.0f)]
        public float PreviousCameraResolution = 1.0f;

        /// <summary>
        /// Camera renders still expected this frame before the blend is drawn. SetupCameras resets
        /// it to 1 or 2, and each render decrements it.
        /// </summary>
        private int _rendersLeft;
        #endregion
        
        #region MESSAGES ==============================================================================================
        /// <summary>
        /// Without the shader the material stays null, and DrawBlendedFrame then reports failure,
        /// so renders fall back to plain copies.
        /// </summary>
        void Start()
        {
            var transitionShader = Shader.Find(_shaderName);

            if (transitionShader == null)
                return;

            _transitionMaterial = new Material(transitionShader);
        }

        /// <summary>
        /// The material is created at runtime in Start, so it is destroyed here.
        /// </summary>
        void OnDestroy()
        {
            if (_transitionMaterial != null)
                Destroy(_transitionMaterial);
        }

        void Update()
        {
            if (!TransitionIsStarted) 
                return;
            
            // Check for end of transition
            if (Time.time >= _endTime)
            {
                StopTransition();
            }
            else
            {
                // Called every frame so that, outside cinematic quality, the two cameras swap
                // which one is enabled.
                SetupCameras(false);
            }
        }
        #endregion

        #region PROTECTED METHODS =====================================================================================
        /// <summary>
        /// The forwarders are subscribed only after the base checks pass, so the unsubscribes in
        /// EndTransition pair with a real subscription.
        /// </summary>
        protected override bool BeginTransition()
        {
            if (!base.BeginTransition())
                return false;

            if ((animation != null) && (animation.clip != null))
            {
                // The transition therefore lasts as long as this object's current animation clip.
                _duration = Mathf.Max(animation.clip.length, 0.0f);
            }

            _endTime = Time.time + _duration;
            
            // Make sure the settings for previous and current camera are correctly set
            SetupCameras(true);

            // The previous camera lives on another object, so its callbacks are reached through
            // forwarder components added to that object.
            OnPreCullForwarder.Subscribe(PreviousCamera.gameObject, HandleOnPreCullFired);
            OnRenderImageForwarder.Subscribe(PreviousCamera.gameObject, HandleOnRenderImageFired);

            return true;
        }
        
        /// <summary>
        /// Leaves only this camera rendering, frees both snapshots, and lets the base restore the
        /// animation clips.
        /// </summary>
        protected override void EndTransition ()
        {
            if (PreviousCamera != null)
            {
                OnPreCullForwarder.Unsubscribe(PreviousCamera.gameObject, HandleOnPreCullFired);
                OnRenderImageForwarder.Unsubscribe(PreviousCamera.gameObject, HandleOnRenderImageFired);

                PreviousCamera.enabled = false;
            }

            camera.enabled = true;

            Destroy(_currentCameraFrame);
            Destroy(_previousCameraFrame);

            _currentCameraFrame = null;
            _previousCameraFrame = null;

            base.EndTransition();
        }
        
        // Handle 'prepass' events
        private void HandleOnPreCullFired(object sender, EventArgs args)
        {
            // Shrinks the previous camera's viewport just before it culls. When no transition is
            // running, or at cinematic quality, the full viewport is used.
            if (TransitionIsStarted && !IsCinematicQuality())
            {
                PreviousCamera.rect = new Rect(0.0f, 0.0f, PreviousCameraResolution, PreviousCameraResolution);
            }
            else
            {
                PreviousCamera.rect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);
            }
        }

        /// <summary>
        /// Unity message for this object's own camera; it mirrors HandleOnPreCullFired using
        /// CurrentCameraResolution.
        /// </summary>
        void OnPreCull()
        {
            if (TransitionIsStarted && !IsCinematicQuality())
            {
                camera.rect = new Rect(0.0f, 0.0f, CurrentCameraResolution, CurrentCameraResolution);
            }
            else
            {
                camera.rect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);
            }
        }
        
        // Handle 'postpass' events
        private void HandleOnRenderImageFired(object sender, OnRenderImageForwarder.OnRenderImageEventArgs args)
        {
            ProcessRenderImage(args.Source, args.Destination, true);
        }

        void OnRenderImage(RenderTexture src, RenderTexture dest)
        {
            ProcessRenderImage(src, dest, false);
        }

        /// <summary>
        /// Shared by both cameras' render-image callbacks. Each call stores the incoming image as
        /// that camera's snapshot. The call that brings _rendersLeft to 0 resets the rendering
        /// camera's viewport to full and writes the blend to dest. Every other call, and any blend
        /// that cannot be drawn, copies src to dest unchanged.
        /// </summary>
        private void ProcessRenderImage(RenderTexture src, RenderTexture dest, bool isPreviousCamera)
        {
            var blendApplied = false;
            // Decremented even when no transition is running; while one is, SetupCameras resets it
            // every frame.
            _rendersLeft--;

            if (TransitionIsStarted)
            {
                if (isPreviousCamera)
                {
                    TakeSnapshot(src, ref _previousCameraFrame);
                }
                else
                {
                    TakeSnapshot(src, ref _currentCameraFrame);
                }

                if (_rendersLeft == 0)
                {
                    // The viewport was shrunk in pre-cull, and restoring it before the blit lets
                    // the blended frame cover the full viewport.
                    Camera.current.rect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);
                    Camera.SetupCurrent(Camera.current);

                    blendApplied = DrawBlendedFrame(Alpha, _previousCameraFrame, _currentCameraFrame, dest);
                }
            }

            if (!blendApplied)
            {
                Graphics.Blit(src, dest);
            }
        }

        /// <summary>
        /// Cinematic only when a ServiceProvider instance exists and its quality provider reports
        /// QualityLevel.Cinematic. Any missing piece counts as not cinematic.
        /// </summary>
        private bool IsCinematicQuality()
        {
            if (ServiceProvider.Instance != null)
            {
                IQualityLevelProvider qualityProvider = ServiceProvider.Instance.GetQualityLevelProvider();

                if (qualityProvider != null && qualityProvider.GetQualityLevel() == QualityLevel.Cinematic)
                {
                    return true;
                }
            }

            return false;
        }
        
        /// <summary>
        /// Reuses dst while its size matches src. A size change replaces it, and the old texture is
        /// destroyed first.
        /// </summary>
        private void TakeSnapshot(RenderTexture src, ref RenderTexture dst)
        {
            if (dst == null)
            {
                dst = new RenderTexture(src.width, src.height, src.depth, src.format);
            }
            else if (dst.width != src.width || dst.height != src.height)
            {
                Destroy(dst);
                dst = new RenderTexture(src.width, src.height, src.depth, src.format);
            }

            Graphics.Blit(src, dst);
        }
        
        /// <summary>
        /// Draws bottom into target through the material with top bound as _NextTex. Returns false
        /// when the material or either snapshot is missing, for example on the first render before
        /// the other camera has been captured.
        /// </summary>
        private bool DrawBlendedFrame(float alpha, Texture bottom, Texture top, RenderTexture target)
        {
            if (_transitionMaterial == null)
                return false;

            if (bottom == null || top == null)
                return false;

            _transitionMaterial.mainTexture = bottom;
            _transitionMaterial.SetTexture("_NextTex", top);
            _transitionMaterial.SetFloat("_NextAlpha", Mathf.Clamp(alpha, 0.0f, 1.0f));
            
            Graphics.Blit(bottom, target, _transitionMaterial);

            return true;
        }
        
        private void SetupCameras(bool firstFrame)
        {
            if (IsCinematicQuality())
            {
                HighQualitySetup();
            }
            else
            {
                LowQualitySetup(firstFrame);
            }
        }

        /// <summary>
        /// firstFrame starts with only the previous camera on. Later calls flip both cameras, so
        /// they render on alternate frames.
        /// </summary>
        private void LowQualitySetup(bool firstFrame)
        {
            if (firstFrame)
            {
                PreviousCamera.enabled = true;
                camera.enabled = false;
            }
            else
            {
                PreviousCamera.enabled = !PreviousCamera.enabled;
                camera.enabled = !camera.enabled;
            }

            _rendersLeft = 1; // 1, Means that only one camera is rendered per frame; the cameras alternate.
        }

        private void HighQualitySetup()
        {
            PreviousCamera.enabled = true;
            camera.enabled = true;
            _rendersLeft = 2; // 2, Means that both camera will be rendered and the corresponding postfx will be applied.
        }
        #endregion
    }
}
