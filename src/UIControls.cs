using UnityEngine;

/// <summary>
/// The on-screen controls under the UI root. "SetControlsEnabled" arrives as a message
/// (ArcticTransition switches them off during the boat trip); while off, their buttons take no taps.
/// </summary>
public class UIControls : MonoBehaviour
{
	void SetControlsEnabled(bool value)
	{
		foreach (UIButton button in GetComponentsInChildren<UIButton>(true))
		{
			button.enabled = value;
		}
	}
}
