/*
 * Drives the airplane level's sound through an AudioManager singleton. Awake subscribes to
 * Messenger events and creates named audio sources on this object. PlayAudio maps each AudioEnum
 * event to a one-shot clip. Update starts the music, engine and turning loops once the intro
 * completes, then each frame bends the engine pitch and gates the turning volume. Outro events
 * stop everything and restart only the music.
 */
using UnityEngine;

public class AirplaneAudio : MonoBehaviour
{
    public enum AudioEnum
    {
        RingFlyThrough,
        LaneWarning,
        Landing,
        HoldCargo,
    }

    /// <summary>
    /// Kept from AddAudioSource so Update can change the engine pitch directly each frame.
    /// </summary>
    AudioSource m_engineSource;

    Runner m_runner;
    Movement m_movement;

    /// <summary>
    /// Latch so the three loops in Update start only once; it is never reset, so they are not
    /// restarted after the outro.
    /// </summary>
    bool isMusicPlaying = false;
    bool introCompleted = false;

    void Awake()
    {
        Messenger<AudioEnum, string>.AddListener("Audio", PlayAudio);
        Messenger.AddListener("CompleteIntro", OnCompleteIntro);
        Messenger.AddListener("SkipCinematic", StopCinematicsAudio);
        Messenger.AddListener("CompleteOutro", OnCompleteOutro);

        Messenger.AddListener("BeginIntro", PlayIntro);
        Messenger.AddListener("BeginOutro", PlayOutro);

        SingletonBehaviour<AudioManager>.instance.AddAudioSource(gameObject, "Music_in_Game", false);
        SingletonBehaviour<AudioManager>.instance.AddAudioSource(gameObject, "Event", false);
        SingletonBehaviour<AudioManager>.instance.AddAudioSource(gameObject, "Turn", false);

        m_engineSource = SingletonBehaviour<AudioManager>.instance.AddAudioSource(gameObject, "Engine", false);

        // Requires an object tagged Player that carries Runner and Movement, since Update reads
        // both every frame.
        GameObject player = GameObject.FindWithTag("Player");

        m_runner = player.GetComponent<Runner>();
        m_movement = player.GetComponent<Movement>();
    }

    void OnDestroy()
    {
        Messenger<AudioEnum, string>.RemoveListener("Audio", PlayAudio);

        Messenger.RemoveListener("CompleteIntro", OnCompleteIntro);
        Messenger.RemoveListener("SkipCinematic", StopCinematicsAudio);
        Messenger.RemoveListener("CompleteOutro", OnCompleteOutro);

        Messenger.RemoveListener("BeginIntro", PlayIntro);
        Messenger.RemoveListener("BeginOutro", PlayOutro);
    }

    void PlayAudio(AudioEnum audio, string extraData)
    {
        switch (audio)
        {
            case AudioEnum.RingFlyThrough:
                // extraData picks the clip variant by being appended to the clip name.
                SingletonBehaviour<AudioManager>.instance.PlayOneShot(gameObject, "Event", "Sfx_Ring fly-through success_" + extraData);
                break;
            case AudioEnum.Landing:
                SingletonBehaviour<AudioManager>.instance.PlayOneShot(gameObject, "Event", "Sfx_Landing");
                break;
            case AudioEnum.LaneWarning:
                SingletonBehaviour<AudioManager>.instance.PlayOneShot(gameObject, "Event", "Sfx_Lane_warning");
                break;
            case AudioEnum.HoldCargo:
                SingletonBehaviour<AudioManager>.instance.PlayWithDelay(gameObject, "Event", "Sfx_cargo_drop", 0.5f);
                break;
        }
    }

    void Update()
    {
        if (!isMusicPlaying && introCompleted)
        {
            SingletonBehaviour<AudioManager>.instance.Play(gameObject, "Music_in_Game", "Sfx_Music_in_game_loop", 0.4f);
            SingletonBehaviour<AudioManager>.instance.Play(gameObject, "Engine", "Sfx_Heliplane engine_loop", 0.3f);
            SingletonBehaviour<AudioManager>.instance.Play(gameObject, "Turn", "Sfx_Heliplane turning_loop", 0.3f);

            isMusicPlaying = true;
        }

        // Runs every frame, even before the intro completes; with maxSpeed 75 the ratio is 0.5.
        float speedRatio = m_movement.maxSpeed / 150f;//150 maxSpeed

        // The target is 0.85 plus 0.55 times the ratio, e.g. 0.85 + 0.275 = 1.125 at ratio 0.5, or
        // 1.4 at ratio 1. Lerping by deltaTime eases toward it over time instead of jumping.
        m_engineSource.pitch = Mathf.Lerp(m_engineSource.pitch, 0.85f + (0.55f * speedRatio), Time.deltaTime);

        // The turning loop is silent when the absolute offset is at most 1 or at least 7, e.g. 0.5
        // or 8 give 0, and 3 gives 0.6.
        SingletonBehaviour<AudioManager>.instance.Volume(gameObject, "Turn",
            (Mathf.Abs(m_runner.offset) <= 1 || Mathf.Abs(m_runner.offset) >= 7) ? 0f : 0.6f
        );
    }

    void PlayIntro()
    {
    }

    void OnCompleteIntro()
    {
        introCompleted = true;
    }

    void PlayOutro()
    {
        SingletonBehaviour<AudioManager>.instance.StopAll();
    }

    void OnCompleteOutro()
    {
        StopCinematicsAudio();
        // Only the music restarts; the engine and turning loops stay stopped because
        // isMusicPlaying is still true.
        SingletonBehaviour<AudioManager>.instance.Play(gameObject, "Music_in_Game", "Sfx_Music_in_game_loop", 0.4f);
    }

    void StopCinematicsAudio()
    {

    }
}
