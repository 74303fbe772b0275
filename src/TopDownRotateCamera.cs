using UnityEngine;

/// <summary>
/// The city's top-down camera rotation, on the main camera. "SetInputEnabled" and
/// "SetCameraEnabled" arrive as messages (ArcticTransition sends them around the boat trip).
/// </summary>
public class TopDownRotateCamera : MonoBehaviour
{
	public bool inputEnabled = true;
	public bool cameraEnabled = true;

	void SetInputEnabled(bool value)
	{
		inputEnabled = value;
	}

	void SetCameraEnabled(bool value)
	{
		cameraEnabled = value;
	}
}
