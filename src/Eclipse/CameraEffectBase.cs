using UnityEngine;

namespace Eclipse
{
    /// <summary>
    /// A camera effect: each frame the camera's image goes through Apply, or straight through when
    /// the effect cannot draw.
    /// </summary>
    public abstract class CameraEffectBase : MonoBehaviour
    {
        /// <summary>
        /// Draws source into destination with the effect; false when it cannot (no material).
        /// </summary>
        public abstract bool Apply(RenderTexture source, RenderTexture destination);

        private void OnRenderImage(RenderTexture source, RenderTexture destination)
        {
            if (!Apply(source, destination))
                Graphics.Blit(source, destination);
        }

        /// <summary>
        /// Brings the base fields in line with the serialized ones.
        /// </summary>
        protected virtual void SynchronizeSettings()
        {
        }

        /// <summary>
        /// The serialized shader, else the fallback (which is then kept).
        /// </summary>
        protected Shader CheckShader(ref Shader shader, Shader fallback)
        {
            if (shader == null)
                shader = fallback;

            return shader;
        }

        /// <summary>
        /// Makes the material for the shader (CheckShader's), unless it already has one with it.
        /// False, with the material left null, when there is no shader.
        /// </summary>
        protected bool CheckShaderAndCreateMaterial(ref Shader shader, Shader fallback, ref Material material)
        {
            if (CheckShader(ref shader, fallback) == null)
                return false;

            if (material == null || material.shader != shader)
                material = new Material(shader);

            return true;
        }
    }
}
