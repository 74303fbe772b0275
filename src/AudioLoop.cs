/*
 * Plays one configured clip on a named source of its own object. Awake creates the source, and
 * Start passes every inspector setting to AudioManager.Play, so the source exists before playback.
 */
using UnityEngine;

public class AudioLoop : MonoBehaviour
{
    public string sourceName;
    public string clipName;

    public bool playOnAwake;
    public bool ignoreListenerPause;

    public float volume = 1.0f;
    public bool loop = true;
    public float pitch = 1f;

    public int minDistance = 1;
    public int maxDistance = 500;
    public int priority = 128;
    public AudioRolloffMode rolloffMode = AudioRolloffMode.Linear;

    void Awake()
    {
        SingletonBehaviour<AudioManager>.instance.AddAudioSource(gameObject, sourceName, false);
    }

    void Start()
    {
        // The arguments are passed in position order, so this order must match Play's parameters.
        SingletonBehaviour<AudioManager>.instance.Play(gameObject, sourceName, clipName, volume, loop, pitch, playOnAwake, minDistance, maxDistance, priority, rolloffMode, ignoreListenerPause);
    }
}
