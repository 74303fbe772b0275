using UnityEngine;

namespace Eclipse
{
    /// <summary>
    /// The package's shaders by EclipseShader, found under "Hidden/Eclipse/" and the shader's name.
    /// </summary>
    public class ShaderProvider
    {
        public static readonly ShaderProvider Instance = new ShaderProvider();

        public Shader this[EclipseShader shader]
        {
            get { return Shader.Find("Hidden/Eclipse/" + shader); }
        }
    }
}
