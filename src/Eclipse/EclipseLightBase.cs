using UnityEngine;

namespace Eclipse
{
    /// <summary>
    /// A light of the package: it drives the Light on its object and shows a gizmo icon in the
    /// editor's scene view when selected.
    /// </summary>
    [RequireComponent(typeof(Light))]
    public abstract class EclipseLightBase : MonoBehaviour
    {
        protected string GizmoPath;

        protected Light LightComponent { get; private set; }

        protected virtual void Awake()
        {
            LightComponent = GetComponent<Light>();
        }

        /// <summary>
        /// Brings the Light in line with the serialized settings.
        /// </summary>
        protected virtual void SynchronizeSettings()
        {
        }

        protected Color GetGizmoColor(bool selected)
        {
            return selected ? Color.white : Color.gray;
        }

        protected virtual void OnDrawGizmosSelected()
        {
            Gizmos.color = GetGizmoColor(true);
            Gizmos.DrawIcon(transform.position, GizmoPath);
        }
    }
}
