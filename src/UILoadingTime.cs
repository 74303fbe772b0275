using UnityEngine;

/// <summary>
/// Shows the estimated seconds left on the loading screen, rounded up.
/// </summary>
public class UILoadingTime : MonoBehaviour
{
	public UILabel label;

	public void SetTime(float seconds)
	{
		label.text = Mathf.CeilToInt(seconds) + "s";
	}
}
