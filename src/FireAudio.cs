using UnityEngine;

/// <summary>
/// A fire's sound request, sent as the "Audio" message: which sound, and its extra data ("Stop"
/// for the heat warning).
/// </summary>
public class FireAudio : MonoBehaviour
{
	public FireFighterAudio.Audio audio;
	public object data;
}
