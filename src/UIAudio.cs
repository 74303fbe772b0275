using UnityEngine;

/// <summary>
/// The interface's sounds, asked for with the "UI_Audio" message.
/// </summary>
public class UIAudio : MonoBehaviour
{
	public enum Audio
	{
		StudCollected,
	}
}
