/*
 * Configures a Unity directional light with a cookie texture and cookie size, both exposed as
 * bindable properties. Each setter stores the value through CoreValidator and pushes it to the
 * light only when that call returns true. At Awake, SynchronizeSettings forces the light type,
 * cookie and size onto the light. When the light is selected in the editor, it draws eight
 * parallel lines along its forward direction, scaled to keep a similar on-screen size.
 */
using UnityEngine;

namespace Eclipse
{
    [ExecuteInEditMode]
    [System.Serializable]
    public class EclipseDirectionalLight : EclipseLightBase
    {
        #region BINDABLE PROPERTIES ===================================================================================
        public Texture2D Cookie
        {
            get { return _cookie; }
            set
            {
                // Assigning the texture the light already has leaves the light untouched.
                if (!CoreValidator.Different(ref _cookie, value))
                    return;

                LightComponent.cookie = _cookie;
            }
        }
        [BindProperty("Cookie")]
        [SerializeField, HideInInspector]
        protected Texture2D _cookie;

        public float CookieSize
        {
            get { return _cookieSize; }
            set
            {
                // Floored at 0. The light's cookieSize is updated only when the call returns true.
                if (!CoreValidator.Floor(ref _cookieSize, value, 0.0f))
                    return;

                LightComponent.cookieSize = _cookieSize;
            }
        }
        [BindProperty("CookieSize")]
        [SerializeField, HideInInspector]
        protected float _cookieSize = 10.0f;
        #endregion

        #region Light messages implementation =========================================================================
        protected override void Awake()
        {
            GizmoPath = "hiber-unity-eclipse/Gizmo_DirectionalLight";
            base.Awake();
            SynchronizeSettings();
        }
        #endregion

        #region PROTECTED METHODS =====================================================================================
        /// <summary>
        /// Forces the light type to Directional every time, so a changed type on the Light
        /// component is overwritten.
        /// </summary>
        protected override void SynchronizeSettings()
        {
            base.SynchronizeSettings();

            LightComponent.type = LightType.Directional;
            LightComponent.cookie = _cookie;
            LightComponent.cookieSize = _cookieSize;
        }

        protected override void OnDrawGizmosSelected() 
        {
            base.OnDrawGizmosSelected();

            // Calculate world-space scale for indicators, so we can adjust their viewing radius properly.
            var pos = transform.position;
            // Projects the light to the screen, moves 75 pixels to the right, and converts back to
            // world space. wlen is the world distance those 75 pixels cover at the light's depth,
            // so the gizmo keeps its on-screen size while zooming.
            var posScreen = Camera.current.WorldToScreenPoint(pos);
            var posScreenOffs = posScreen + new Vector3(75.0f, 0.0f, 0.0f);
            var posWorldOffs = Camera.current.ScreenToWorldPoint(posScreenOffs);
            var wscale = (posWorldOffs - pos);
            var wlen = wscale.magnitude;
            var direction = (transform.rotation * new Vector3(0.0f, 0.0f, 1.0f)) * wlen;
            var xform = transform.rotation * new Vector3(1.0f, 0.0f, 0.0f);
            var yform = transform.rotation * new Vector3(0.0f, 1.0f, 0.0f);

            // Parallel lines
            int maxPoints = 8;
            float waveStep = Mathf.PI * 2.0f / maxPoints;

            var gridSizeAmt = 0.2f;

            Gizmos.color = GetGizmoColor(false);
            // Eight start points 45 degrees apart on a circle of radius 0.2 * wlen in the light's
            // local XY plane. Each gets a line of length wlen along the light's forward axis.
            for (int i = 0; i < maxPoints; i++)
            {
                float angle = waveStep * i;
                var xofs = Mathf.Cos(angle) * wlen * gridSizeAmt;
                var yofs = Mathf.Sin(angle) * wlen * gridSizeAmt;
                var start = transform.position + xform * xofs + yform * yofs;
                Gizmos.DrawLine(start, start + direction );
            }
        }
        #endregion
    }
}
