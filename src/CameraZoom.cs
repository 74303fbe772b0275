using UnityEngine;

/// <summary>
/// The city camera's zoom. SetZoom arrives as a message (User.LoadCityCameraPosition sends it).
/// </summary>
public class CameraZoom : MonoBehaviour
{
	public float targetZoom;

	void SetZoom(float zoom)
	{
		targetZoom = zoom;
	}
}
