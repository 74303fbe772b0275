using UnityEngine;

/// <summary>
/// The menus' sounds: each "UI_Audio" broadcast plays the sound it names.
/// </summary>
public class UIAudio : MonoBehaviour
{
	public enum Audio
	{
		GenericSelection,
		StudCollected
	}

	/// <summary>
	/// Indexed by Audio: the source holding each sound's clip.
	/// </summary>
	public AudioSource[] sounds;

	private void Awake()
	{
		Messenger<Audio>.AddListener("UI_Audio", OnAudio);
	}

	private void OnDestroy()
	{
		Messenger<Audio>.RemoveListener("UI_Audio", OnAudio);
	}

	private void OnAudio(Audio sound)
	{
		sounds[(int)sound].Play();
	}
}
