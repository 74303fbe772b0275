/*
 * Plays the firefighting scene's sound effects and background loops in response to Messenger
 * events. Awake subscribes the handlers and registers named audio sources on this object, and
 * OnDestroy unsubscribes the same handlers. PlayAudio drops every request until CompleteIntro sets
 * m_activated, and BeginIntro clears that flag again after stopping all audio. Update starts the
 * music, environment and hose loops once, on the first frame after the intro completes. Burning
 * loops are attached to the fire object named in the request, while every other effect plays on
 * this object.
 */
using UnityEngine;
using Follows;

public class FireFighterAudio : MonoBehaviour
{
    public enum Audio
    {
        FireExtinguished_1,
        FireExtinguished_2,
        FireExtinguished_3,
        FireExtinguishing_1,
        FireExtinguishing_2,
        FireSpawn_1,
        FireSpawn_2,
        HeartWarning,
        FireBurning,
    }

    /// <summary>
    /// Gates PlayAudio. It is false until CompleteIntro and is set back to false by BeginIntro, so
    /// effects requested during an intro are dropped rather than queued.
    /// </summary>
    bool m_activated;
    /// <summary>
    /// One-time latch for Update. It is never reset here, so a later CompleteIntro does not start
    /// the loops a second time.
    /// </summary>
    bool isMusicPlaying;
    /// <summary>
    /// Set by OnCompleteIntro and never cleared. Together with isMusicPlaying it arms Update's
    /// single start of the gameplay loops.
    /// </summary>
    bool introCompleted;

    void Awake()
    {
        Messenger<FireAudio>.AddListener("Audio", PlayAudio);

        Messenger.AddListener("CompleteIntro"  , OnCompleteIntro      );
        Messenger.AddListener("SkipCinematic"  , StopCinematicsAudio  );
        Messenger.AddListener("CompleteOutro"  , OnCompleteOutro      );

        Messenger.AddListener("BeginIntro"     , PlayIntro            );
        Messenger.AddListener("BeginOutro"     , PlayOutro            );

        // Later Play, Stop and isPlaying calls refer to sources by these keys, so each key must be
        // registered here before it is used. "Burning" is the exception: it is registered per fire
        // object inside PlayAudio.
        AudioManager.instance.AddAudioSource(gameObject, "Music_in_Game", false);
        AudioManager.instance.AddAudioSource(gameObject, "Environment", false);
        AudioManager.instance.AddAudioSource(gameObject, "UI", false);
        AudioManager.instance.AddAudioSource(gameObject, "Warning", false);
        AudioManager.instance.AddAudioSource(gameObject, "Extinguishing", false);
        AudioManager.instance.AddAudioSource(gameObject, "Hose", false);
    }

    void OnDestroy()
    {
        Messenger<FireAudio>.RemoveListener("Audio", PlayAudio);

        Messenger.RemoveListener("CompleteIntro"  , OnCompleteIntro     );
        Messenger.RemoveListener("SkipCinematic"  , StopCinematicsAudio );
        Messenger.RemoveListener("CompleteOutro"  , OnCompleteOutro     );

        Messenger.RemoveListener("BeginIntro"     , PlayIntro           );
        Messenger.RemoveListener("BeginOutro"     , PlayOutro           );
    }

    void PlayAudio(FireAudio fireAudio)
    {
        // Requests that arrive while inactive are discarded, not stored for later.
        if(m_activated)
        {
            switch (fireAudio.audio)
            {
                case Audio.FireBurning :
                    // This registers a source on the fire's own object so the loop sounds from
                    // that fire. It runs on every FireBurning request, not only the first one.
                    AudioManager.instance.AddAudioSource(fireAudio.gameObject, "Burning", false);

                    // Passing the clip name means an already running burning loop is left alone.
                    // Otherwise the source is stopped and the loop is started from the beginning.
                    if(!AudioManager.instance.isPlaying(fireAudio.gameObject, "Burning", "Sfx_Fire_burning_loop"))
                    {
                        AudioManager.instance.Stop(fireAudio.gameObject, "Burning");
                        AudioManager.instance.Play(fireAudio.gameObject, "Burning", "Sfx_Fire_burning_loop", 0.5f, true, 1.0f, false, 1, 500, 128, AudioRolloffMode.Linear, false);
                    }
                break;
                case Audio.FireExtinguished_1 :
                    // Extinguished and spawn effects are one-shots on the shared "UI" source, with
                    // none of the isPlaying checks used for the other effects.
                    AudioManager.instance.PlayOneShot(gameObject, "UI", "Sfx_Fire_extinguished_1", 1f, 1f, 1f, 1f, 500, 128, AudioRolloffMode.Linear, false);
                break;
                case Audio.FireExtinguished_2 :
                    AudioManager.instance.PlayOneShot(gameObject, "UI", "Sfx_Fire_extinguished_2", 1f, 1f, 1f, 1f, 500, 128, AudioRolloffMode.Linear, false);
                break;
                case Audio.FireExtinguished_3 :
                    AudioManager.instance.PlayOneShot(gameObject, "UI", "Sfx_Fire_extinguished_3", 1f, 1f, 1f, 1f, 500, 128, AudioRolloffMode.Linear, false);
                break;
                case Audio.FireExtinguishing_1 :
                    // The check passes no clip name, so the two extinguishing clips block each
                    // other. For example, a FireExtinguishing_2 request that arrives while clip 1
                    // is playing is ignored.
                    if(!AudioManager.instance.isPlaying(gameObject, "Extinguishing"))
                    {
                        AudioManager.instance.Stop(gameObject, "Extinguishing");
                        AudioManager.instance.Play(gameObject, "Extinguishing", "Sfx_fire_extinguishing_1", 1, false, 1.0f, false, 1, 500, 128, AudioRolloffMode.Linear, false);
                    }
                break;
                case Audio.FireExtinguishing_2 :
                    if(!AudioManager.instance.isPlaying(gameObject, "Extinguishing"))
                    {
                        AudioManager.instance.Stop(gameObject, "Extinguishing");
                        AudioManager.instance.Play(gameObject, "Extinguishing", "Sfx_fire_extinguishing_2", 1, false, 1.0f, false, 1, 500, 128, AudioRolloffMode.Linear, false);
                    }
                break;
                case Audio.FireSpawn_1 :
                    AudioManager.instance.PlayOneShot(gameObject, "UI", "Sfx_fire_spawn_1", 1f, 1f, 1f, 1f, 500, 128, AudioRolloffMode.Linear, false);
                break;
                case Audio.FireSpawn_2 :
                    AudioManager.instance.PlayOneShot(gameObject, "UI", "Sfx_fire_spawn_2", 1f, 1f, 1f, 1f, 500, 128, AudioRolloffMode.Linear, false);
                break;
                case Audio.HeartWarning :
                    // The data value "Stop" silences the warning. Any other value, including null,
                    // starts the warning clip, unless that clip is already playing.
                    if((string)fireAudio.data == "Stop")
                        AudioManager.instance.Stop(gameObject, "Warning");
                    else
                        if(!AudioManager.instance.isPlaying(gameObject, "Warning", "Sfx_heat_warning"))
                        {
                            AudioManager.instance.Stop(gameObject, "Warning");
                            AudioManager.instance.Play(gameObject, "Warning", "Sfx_heat_warning", 1, false, 1.0f, false, 1, 500, 128, AudioRolloffMode.Linear, false);
                        }
                break;
            }
        }
    }

    void PlayIntro()
    {
        // Silences everything and deactivates PlayAudio, so the intro plays with no gameplay
        // effects.
        AudioManager.instance.StopAll();

        m_activated = false;
    }

    void OnCompleteIntro()
    {
        // Re-enables effects and lets Update start the loops on the next frame.
        m_activated = true;
        introCompleted = true;
    }

    void PlayOutro()
    {
        // Unlike PlayIntro, this leaves m_activated set, so effect requests during the outro still
        // play.
        AudioManager.instance.StopAll();
    }

    void OnCompleteOutro()
    {
        StopCinematicsAudio();
        // After the outro the music resumes with environment loop _2 instead of gameplay's _1, and
        // the hose loop is not restarted.
        AudioManager.instance.Play(gameObject, "Music_in_Game" , "Sfx_Music_in_game_loop"      , 0.4f , true, 1.0f, false, 1, 500, 128, AudioRolloffMode.Linear, false);
        AudioManager.instance.Play(gameObject, "Environment"   , "Sfx_Background_sounds_loop_2", 0.5f , true, 1.0f, false, 1, 500, 128, AudioRolloffMode.Linear, false);
    }

    void StopCinematicsAudio()
    {
    }

    void Update()
    {
        // Both conditions are required. Setting isMusicPlaying at the end makes this block run on
        // only one frame.
        if(!isMusicPlaying && introCompleted)
        {
            AudioManager.instance.Play(gameObject, "Music_in_Game", "Sfx_Music_in_game_loop"      , 0.4f , true, 1.0f, false, 1, 500, 128, AudioRolloffMode.Linear, false);
            AudioManager.instance.Play(gameObject, "Environment"  , "Sfx_Background_sounds_loop_1", 0.5f , true, 1.0f, false, 1, 500, 128, AudioRolloffMode.Linear, false);
            AudioManager.instance.Play(gameObject, "Hose"         , "Sfx_Water_hose_loop"         , 0.4f , true, 1.0f, false, 1, 500, 128, AudioRolloffMode.Linear, false);

            isMusicPlaying = true;
        }
    }
}
