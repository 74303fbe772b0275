using System.Collections;
using UnityEngine;

/// <summary>
/// A black overlay on its camera: fade 0 is clear, 1 is black.
/// </summary>
public class CameraFader : MonoBehaviour
{
	public float fade;

	/// <summary>
	/// Moves fade from its current value to target over duration seconds, then switches the fader
	/// off when asked (a fade to clear needs no overlay).
	/// </summary>
	public void FadeOverDuration(float target, float duration, bool disableWhenDone)
	{
		enabled = true;
		StopAllCoroutines();
		StartCoroutine(Fade(target, duration, disableWhenDone));
	}

	IEnumerator Fade(float target, float duration, bool disableWhenDone)
	{
		float start = fade;
		for (float t = 0f; t < duration; t += Time.deltaTime)
		{
			fade = Mathf.Lerp(start, target, t / duration);
			yield return null;
		}
		fade = target;
		if (disableWhenDone)
		{
			enabled = false;
		}
	}
}
