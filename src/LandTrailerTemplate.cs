using UnityEngine;

/// <summary>
/// On a land trailer's prefab: the trailer kinds (LandTrailerType flags) it belongs to.
/// </summary>
public class LandTrailerTemplate : MonoBehaviour
{
	public LandTrailerType type;
}
