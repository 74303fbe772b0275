// Stand-in for Unity's LayerMask: the project's layers are Unity's built-in ones and "GUI", the first user layer.
namespace UnityEngine
{
	public struct LayerMask
	{
		private static readonly string[] s_layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "GUI" };

		/// <summary>The layer's index, -1 for a name no layer has.</summary>
		public static int NameToLayer(string layerName)
		{
			return string.IsNullOrEmpty(layerName) ? -1 : System.Array.IndexOf(s_layers, layerName);
		}
	}
}
