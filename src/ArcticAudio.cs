/*
 * Drives the arctic level's sound through an AudioManager singleton. Awake subscribes to Messenger
 * events, creates named audio sources and finds the player's Rigidbody and the SnowStorm.
 * PlayAudio maps each AudioArctic event to a clip, guarding looping clips so they are not
 * restarted while already playing. After the intro completes, Update starts the music, engine and
 * storm loops once, then each frame steers the engine pitch from jump state or speed, sets the
 * storm volume from the storm's progress, and toggles a warning alarm. Level completion halts
 * these per-frame adjustments.
 */
using UnityEngine;

public class ArcticAudio : MonoBehaviour
{
    public enum AudioArctic
    {
        Engine,
        EngineCave,
        Boost,
        Jump,
        HitSnow,
        HitIce,
        Landing,
        Warning,
        Stud,
    }

    /// <summary>
    /// Kept so Update can set the engine pitch directly.
    /// </summary>
    AudioSource m_audioSourceEngine;
    SnowStorm m_snowStorm;

    /// <summary>
    /// Set when the intro completes and cleared when the level completes; it gates all per-frame
    /// pitch, storm and warning work.
    /// </summary>
    bool m_update;

    Rigidbody m_rigidbody;

    /// <summary>
    /// m_jump and m_rampJump are set by the Jump and RampJump events; either one being true raises
    /// the engine pitch in Update.
    /// </summary>
    bool m_jump;
    bool m_rampJump;

    bool isMusicPlaying = false;
    bool introCompleted = false;

	// Use this for initialization
	void Awake()
    {
        Messenger<AudioArctic, string>.AddListener("Audio", PlayAudio);
        Messenger.AddListener("CompleteIntro", OnCompleteIntro);
        Messenger.AddListener("SkipCinematic", StopCinematicsAudio);
        Messenger.AddListener("CompleteOutro", OnCompleteOutro);

        Messenger.AddListener("BeginIntro", PlayIntro);
        Messenger.AddListener("BeginOutro", PlayOutro);

        Messenger<bool>.AddListener("CompleteLevel", OnCompleteLevel);
        Messenger<bool>.AddListener("RampJump", OnRampJump);
        Messenger<bool>.AddListener("Jump", OnJump);
        Messenger.AddListener("Boost", OnBoost);

        m_audioSourceEngine = SingletonBehaviour<AudioManager>.instance.AddAudioSource(gameObject, "Engine", false);

        SingletonBehaviour<AudioManager>.instance.AddAudioSource(gameObject, "SnowStorm", false);
        SingletonBehaviour<AudioManager>.instance.AddAudioSource(gameObject, "Warning", false);
        SingletonBehaviour<AudioManager>.instance.AddAudioSource(gameObject, "Music_in_Game", false);
        SingletonBehaviour<AudioManager>.instance.AddAudioSource(gameObject, "SkiDoo", false);
        SingletonBehaviour<AudioManager>.instance.AddAudioSource(gameObject, "UI", false);

        // Requires an object tagged Player with a Rigidbody, and a SnowStorm in the scene, since
        // Update reads both while m_update is true.
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        m_rigidbody = player.GetComponent<Rigidbody>();

        m_snowStorm = FindObjectOfType(typeof(SnowStorm)) as SnowStorm;
    }

    void OnDestroy()
    {
        Messenger<AudioArctic, string>.RemoveListener("Audio", PlayAudio);

        Messenger.RemoveListener("SkipCinematic", StopCinematicsAudio);
        Messenger.RemoveListener("CompleteIntro", OnCompleteIntro);
        Messenger.RemoveListener("CompleteOutro", OnCompleteOutro);

        Messenger.RemoveListener("BeginIntro", PlayIntro);
        Messenger.RemoveListener("BeginOutro", PlayOutro);

        Messenger<bool>.RemoveListener("CompleteLevel", OnCompleteLevel);
        Messenger<bool>.RemoveListener("RampJump", OnRampJump);
        Messenger<bool>.RemoveListener("Jump", OnJump);
        Messenger.RemoveListener("Boost", OnBoost);
    }

    void PlayAudio(AudioArctic audio, string extraData)
    {
        switch (audio)
        {
            case AudioArctic.Engine:
                // Engine and EngineCave share the Engine source, so asking for the other clip
                // switches it, while asking for the current one is ignored instead of restarting
                // it.
                if (!SingletonBehaviour<AudioManager>.instance.isPlaying(gameObject, "Engine", "Sfx_engine_ski_doo_loop_1"))
                {
                    SingletonBehaviour<AudioManager>.instance.Play(gameObject, "Engine", "Sfx_engine_ski_doo_loop_1", 0.4f);
                }
                break;
            case AudioArctic.EngineCave:
                if (!SingletonBehaviour<AudioManager>.instance.isPlaying(gameObject, "Engine", "Sfx_engine_ski_doo_cave_loop_3"))
                {
                    SingletonBehaviour<AudioManager>.instance.Play(gameObject, "Engine", "Sfx_engine_ski_doo_cave_loop_3", 0.4f);
                }
                break;
            case AudioArctic.Boost:
                SingletonBehaviour<AudioManager>.instance.PlayOneShot(gameObject, "SkiDoo", "Sfx_engine_boost", 0.5f);
                break;
            case AudioArctic.HitIce:
                SingletonBehaviour<AudioManager>.instance.PlayOneShot(gameObject, "SkiDoo", "Sfx_Hitting_an_ice_obstacle");
                break;
            case AudioArctic.HitSnow:
                SingletonBehaviour<AudioManager>.instance.PlayOneShot(gameObject, "SkiDoo", "Sfx_hitting_a_snow_obstacle");
                break;
            case AudioArctic.Stud:
                SingletonBehaviour<AudioManager>.instance.PlayOneShot(gameObject, "UI", "Sfx_stud_collected");
                break;
            case AudioArctic.Jump:
                SingletonBehaviour<AudioManager>.instance.PlayOneShot(gameObject, "SkiDoo", "Sfx_engine_jump");
                break;
            case AudioArctic.Landing:
                SingletonBehaviour<AudioManager>.instance.PlayOneShot(gameObject, "SkiDoo", "Sfx_ski_doo_landing");
                break;
            case AudioArctic.Warning:
                // Only the exact text "Stop" halts the alarm; any other value, including null,
                // starts it.
                if (extraData == "Stop")
                {
                    SingletonBehaviour<AudioManager>.instance.Stop(gameObject, "Warning");
                }
                else if (!SingletonBehaviour<AudioManager>.instance.isPlaying(gameObject, "Warning"))
                {
                    SingletonBehaviour<AudioManager>.instance.Play(gameObject, "Warning", "Sfx_alarm_warning_loop_1", 0.6f);
                }
                break;
        }
    }

    void OnCompleteOutro()
    {
        StopCinematicsAudio();
        SingletonBehaviour<AudioManager>.instance.Play(gameObject, "Music_in_Game", "Sfx_Music_Artic_ski_doo_action_loop", 0.4f);
    }

    void StopCinematicsAudio()
    {

    }

    void PlayIntro()
    {

    }

    void PlayOutro()
    {
        // The SkiDoo source is removed before the rest is stopped.
        SingletonBehaviour<AudioManager>.instance.Remove(gameObject, "SkiDoo");

        SingletonBehaviour<AudioManager>.instance.StopAll();
    }

    void OnCompleteLevel(bool success)
    {
        // Stops Update from touching the pitch, storm volume and alarm after the level ends.
        m_update = false;
        SingletonBehaviour<AudioManager>.instance.Remove(gameObject, "SkiDoo");
    }

    void OnCompleteIntro()
    {
        m_update = true;
        introCompleted = true;
    }

    void Update()
    {
        // One-time start, latched by isMusicPlaying, of the music, engine, high-engine and storm
        // loops.
        if (!isMusicPlaying && introCompleted)
        {
            SingletonBehaviour<AudioManager>.instance.Play(gameObject, "Music_in_Game", "Sfx_Music_Artic_ski_doo_action_loop", 0.4f);
            SingletonBehaviour<AudioManager>.instance.Play(gameObject, "Engine", "Sfx_engine_ski_doo_loop_1", 0.45f);
            SingletonBehaviour<AudioManager>.instance.Play(gameObject, "EngineHigh", "Sfx_Player's_vehicle_engine", 0.45f, true, 0f);
            SingletonBehaviour<AudioManager>.instance.Play(gameObject, "SnowStorm", "Sfx_storm_loop");

            isMusicPlaying = true;
        }


        if (m_update)
        {
            if (m_jump || m_rampJump)
            {
                // In the air the pitch heads to 1.5 at ten times the usual easing rate.
                m_audioSourceEngine.pitch = Mathf.Lerp(m_audioSourceEngine.pitch, 1.5f, (Time.deltaTime * 10));
            }
            else
            {
                // Speed divided by 15 and clamped to 0..1 gives the pitch target, e.g. speed 7.5
                // gives 0.5 and speed 30 gives 1.
                float value = m_rigidbody.velocity.magnitude / 15;
                m_audioSourceEngine.pitch = Mathf.Lerp(m_audioSourceEngine.pitch, Mathf.Clamp01(value), Time.deltaTime);
            }

            // The storm loop's volume follows the storm's Progress value directly.
            SingletonBehaviour<AudioManager>.instance.Volume(gameObject, "SnowStorm", m_snowStorm.Progress); //Increase volume tempest while reduce Snow

            // Above 0.7 progress the alarm is asked to play each frame; at or below it, it is
            // asked to stop.
            if (m_snowStorm.Progress > 0.7f)
            {
                PlayAudio(AudioArctic.Warning, null);
            }
            else
            {
                PlayAudio(AudioArctic.Warning, "Stop");
            }
        }
    }

    void OnRampJump(bool b)
    {
        m_rampJump = b;

        // Leaving the ramp plays the jump sound; the false value that follows plays the landing
        // sound.
        if (b)
        {
            PlayAudio(AudioArctic.Jump, null);
        }
        else
        {
            PlayAudio(AudioArctic.Landing, null);
        }
    }

    void OnJump(bool b)
    {
        // Affects only the pitch in Update; no sound is played here.
        m_jump = b;
    }

    void OnBoost()
    {
        PlayAudio(AudioArctic.Boost, null);
    }
}
