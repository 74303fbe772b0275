/*
 * Manages a per-object camera blend that swaps optional animation clips onto the source and
 * destination cameras while it runs. StartTransition asks the overridable BeginTransition whether
 * the blend can begin. If it can, it ends any transition already registered for the same game
 * object and records this one in a static dictionary shared by all transitions. StopTransition
 * reverses this: EndTransition restores the backed-up clips, the dictionary entry is removed, and
 * the component may destroy itself. Enabling the component starts it when StartAutomatically is
 * set, and disabling it stops it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Eclipse
{
    /// <summary>
    /// Base-class for camera transitions
    /// that blend from one camera to another
    /// </summary>
    public abstract class CameraTransition : MonoBehaviour
    {
        #region PUBLIC FIELDS =========================================================================================
        // Reference to the previous camera / source object
        public Camera PreviousCamera;

        // An optional 'animation' clip that will play on the previous (source) camera during transition
        public AnimationClip PreviousCameraTransitionClip;

        // An optional 'animation' clip that will play on the 'current' camera during transition
        public AnimationClip CurrentCameraTransitionClip;

        // Use the transition only once and then destroy the component?
        public bool RunOnlyOnce;
        #endregion

        #region PRIVATE FIELDS ========================================================================================
        /// <summary>
        /// Set only when BeginTransition swaps PreviousCameraTransitionClip onto the previous
        /// camera. EndTransition restores _previousCameraClipBackup only in that case, and the
        /// backup may itself be null.
        /// </summary>
        private bool _previousCameraClipReplaced;
        private AnimationClip _previousCameraClipBackup;
        
        /// <summary>
        /// Same pairing for this object's own Animation and CurrentCameraTransitionClip.
        /// </summary>
        private bool _currentCameraClipReplaced;
        private AnimationClip _currentCameraClipBackup;

        // Starts on play automatically (enabled by default)
        public bool StartAutomatically = true;
        #endregion

        #region ACTIVE TRANSITIONS ====================================================================================
        /// <summary>
        /// Keyed by game object and shared by every transition, so each object has at most one
        /// started transition.
        /// </summary>
        private static Dictionary<GameObject, CameraTransition> _activeTransitions = new Dictionary<GameObject, CameraTransition>();
        #endregion
        
        #region OVERRIDES =============================================================================================
        /// <summary>
        /// Unity calls this on enable, so a component enabled in a scene starts blending at once
        /// unless StartAutomatically is cleared.
        /// </summary>
        void OnEnable()
        {
            if (StartAutomatically)
                StartTransition();
        }

        /// <summary>
        /// Disabling ends a running transition so the swapped clips are put back. StopTransition
        /// does nothing if this component is not the registered one.
        /// </summary>
        void OnDisable()
        {
            StopTransition();
        }
        #endregion

        #region PUBLIC PROPERTIES =====================================================================================
        /// <summary>
        /// True only when the shared dictionary maps this game object to this very component.
        /// Another transition registered on the same object makes it false.
        /// </summary>
        public bool TransitionIsStarted
        {
            get { return (CurrentlyStartedTransition == this); }
        }
        
        /// <summary>
        /// Returns whichever transition is registered for this game object, which may be a
        /// different component, or null when none is.
        /// </summary>
        public CameraTransition CurrentlyStartedTransition
        {
            get
            {
                if (_activeTransitions.ContainsKey(gameObject))
                    return _activeTransitions[gameObject];
                
                return null;
            }
        }
        #endregion

        #region PUBLIC METHODS ========================================================================================
        /// <summary>
        /// Order matters. BeginTransition runs before the old transition is ended, so a refused
        /// start (for example PreviousCamera is null) leaves the running one untouched. A
        /// successful start ends the other transition's clips and overwrites its dictionary entry
        /// rather than removing it.
        /// </summary>
        public void StartTransition()
        {
            if (TransitionIsStarted)
                return;
            
            if (BeginTransition() == false)
                return;
            
            if (CurrentlyStartedTransition != null)
                CurrentlyStartedTransition.EndTransition();

            _activeTransitions[gameObject] = this;
        }

        /// <summary>
        /// Ends and unregisters only if this component is the registered one. With RunOnlyOnce the
        /// component removes itself immediately afterwards, so it cannot be started again.
        /// </summary>
        public void StopTransition()
        {
            if (!TransitionIsStarted)
                return;

            EndTransition();

            _activeTransitions.Remove(gameObject);

            if (RunOnlyOnce)
                DestroyImmediate(this);
        }
        #endregion

        #region PROTECTED METHODS =====================================================================================
        /// <summary>
        /// Refuses to start unless this object is active and enabled, has a Camera, and
        /// PreviousCamera is set and active. On success it puts each configured transition clip
        /// into the matching Animation component, keeping the old clip so EndTransition can restore
        /// it. Overrides call this first and proceed only when it returns true.
        /// </summary>
        protected virtual bool BeginTransition()
        {
            if (gameObject.activeInHierarchy == false)
                return false;

            if (!enabled)
                return false;
            
            if (camera == null)
                return false;
            
            if (PreviousCamera == null)
                return false;

            if (PreviousCamera.gameObject.activeInHierarchy == false)
                return false;

            if (animation != null && CurrentCameraTransitionClip != null)
            {
                _currentCameraClipReplaced = true;
                _currentCameraClipBackup = animation.clip;
                animation.clip = CurrentCameraTransitionClip;
            }
            
            if (PreviousCamera.animation != null && PreviousCameraTransitionClip != null)
            {
                _previousCameraClipReplaced = true;
                _previousCameraClipBackup = PreviousCamera.animation.clip;
                PreviousCamera.animation.clip = PreviousCameraTransitionClip;
            }
            
            return true;
        }

        /// <summary>
        /// Undoes only the swaps BeginTransition recorded. The Animation components are checked
        /// again because they may have been removed meanwhile. Clearing the flags makes a second
        /// call do nothing.
        /// </summary>
        protected virtual void EndTransition()
        {
            if (_currentCameraClipReplaced)
            {
                if (animation)
                    animation.clip = _currentCameraClipBackup;
                
                _currentCameraClipBackup = null;
                _currentCameraClipReplaced = false;
            }
            
            if (_previousCameraClipReplaced)
            {
                if (PreviousCamera.animation)
                    PreviousCamera.animation.clip = _previousCameraClipBackup;
                
                _previousCameraClipBackup = null;
                _previousCameraClipReplaced = false;
            }
        }
        #endregion
    }
}
