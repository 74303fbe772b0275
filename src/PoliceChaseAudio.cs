/*
 * Produces a police chase's sound: a two-layer player engine, skids, siren, music, the opponent's
 * engine, a low-time warning, and one-off hit, boost and pickup effects. Awake subscribes to
 * Messenger events, finds the TrackBot, GameTimer and CaptureBehaviour in the scene, and registers
 * named sources. It keeps the two engine sources so their pitch can be set directly.
 * BeginDriveIntro sets m_update, which makes Update start all loops once and then adjust pitch,
 * skid volume and the timer warning on every frame. CompleteLevel clears m_update and stops the
 * warning, and PlayOutro stops all audio and removes two of the sources.
 */
using UnityEngine;
using Follows;

public class PoliceChaseAudio : MonoBehaviour 
{
	/// <summary>
	/// The warning loop starts once m_gameTimer.remaining falls below this value.
	/// </summary>
	public float WarningTimer = 20f;

    /// <summary>
    /// Kept as references because Update writes their pitch directly instead of going through
    /// AudioManager.
    /// </summary>
    AudioSource m_audioSourceHi;
    AudioSource m_audioSourceLow;

    GameTimer m_gameTimer;

    TrackBot m_enemy;

	/// <summary>
	/// Gates all per-frame work. BeginDriveIntro sets it and CompleteLevel clears it.
	/// </summary>
	bool m_update;

    Rigidbody m_rigidbody;
	PhysicsVehicleSkidmarks m_physicsVehicleSkidmarks;

    /// <summary>
    /// One-time latch; it is never reset, so a later BeginDriveIntro does not restart the loops.
    /// </summary>
    bool isMusicPlaying;

    void Awake()
    {
        Messenger<AudioPoliceEmergnecy, string>.AddListener("Audio"            , PlayAudio             );
        Messenger.AddListener("BeginDriveIntro", OnBeginDriveIntro);
        Messenger.AddListener("SkipCinematic"  , StopCinematicsAudio   );
        Messenger.AddListener("CompleteOutro"  , OnCompleteOutro       );
        Messenger.AddListener("BeginIntro"     , PlayIntro             );
        Messenger.AddListener("BeginOutro"     , PlayOutro             );
        Messenger<bool>.AddListener("CompleteLevel", OnCompleteLevel);
		Messenger.AddListener("Boost"                  , OnBoost              );

        // This has to run before the "AI" source is registered below, because that registration
        // uses m_enemy's object.
        m_enemy = FindObjectOfType(typeof(TrackBot)) as TrackBot;

        AudioManager.instance.AddAudioSource(gameObject, "Music_in_Game", false);
        m_audioSourceLow = AudioManager.instance.AddAudioSource(gameObject, "EngineLow" , false);
        m_audioSourceHi  = AudioManager.instance.AddAudioSource(gameObject, "EngineHigh", false);
        AudioManager.instance.AddAudioSource(gameObject, "Skidmark", false);
        AudioManager.instance.AddAudioSource(gameObject, "TimerWarnning", false);
        AudioManager.instance.AddAudioSource(gameObject, "PoliceCar", false);
        AudioManager.instance.AddAudioSource(gameObject, "UI", false);
		AudioManager.instance.AddAudioSource(gameObject, "Sirene", false);
        AudioManager.instance.AddAudioSource(m_enemy.gameObject, "AI", false);

        m_gameTimer = FindObjectOfType(typeof(GameTimer)) as GameTimer;

        CaptureBehaviour captureBehaviour = FindObjectOfType(typeof(CaptureBehaviour)) as CaptureBehaviour;
        // Speed and skid intensity come from the object that carries CaptureBehaviour, and Update
        // reads both every frame.
        m_rigidbody = captureBehaviour.GetComponent<Rigidbody>();
        m_physicsVehicleSkidmarks = captureBehaviour.GetComponent<PhysicsVehicleSkidmarks>();
    }

    void OnDestroy()
    {
        Messenger<AudioPoliceEmergnecy, string>.RemoveListener("Audio"           , PlayAudio           );
        Messenger.RemoveListener("BeginDriveIntro", OnBeginDriveIntro);
        Messenger.RemoveListener("SkipCinematic"  , StopCinematicsAudio  );
        Messenger.RemoveListener("CompleteOutro"  , OnCompleteOutro      );
        Messenger.RemoveListener("BeginIntro"     , PlayIntro            );
        Messenger.RemoveListener("BeginOutro"     , PlayOutro            );
        Messenger<bool>.RemoveListener("CompleteLevel", OnCompleteLevel);
		Messenger.RemoveListener("Boost"                  , OnBoost              );
    }

    void PlayAudio(AudioPoliceEmergnecy audio, string id)
    {
        switch (audio)
        {
            case AudioPoliceEmergnecy.HittingCar :
                AudioManager.instance.PlayOneShot(gameObject, "PoliceCar", "Sfx_Hitting_a_car", 1, 1, 1, 1, 500, 128, AudioRolloffMode.Linear, false);
            break;
            case AudioPoliceEmergnecy.HittingSidewalk :
                // While anything plays on "PoliceCar", repeated sidewalk hits are ignored instead
                // of restarting the clip. Car hits, by contrast, are one-shots with no such check.
                if(!AudioManager.instance.isPlaying(gameObject, "PoliceCar"))
                    AudioManager.instance.Play(gameObject, "PoliceCar", "Sfx_Hitting_sidewalk", 1, false, 1.0f, false, 1, 500, 128, AudioRolloffMode.Linear, false);
            break;
            case AudioPoliceEmergnecy.Boost :
                AudioManager.instance.PlayOneShot(gameObject, "PoliceCar", "Sfx_stud_boost", 1, 1, 1, 1, 500, 128, AudioRolloffMode.Linear, false);
            break;
            case AudioPoliceEmergnecy.Stud :
                AudioManager.instance.PlayOneShot(gameObject, "UI", "Sfx_stud_collected", 1, 1, 1, 1, 500, 128, AudioRolloffMode.Linear, false);
            break;
        }
    }

    void OnCompleteOutro()
    {
        StopCinematicsAudio();
    }

    void StopCinematicsAudio()
    {
	}

	void PlayIntro()
	{
	}

	void PlayOutro()
	{
		AudioManager.instance.StopAll();
        // Besides stopping everything, the siren and police-car sources are removed from this
        // object.
        AudioManager.instance.Remove(gameObject, "Sirene");
        AudioManager.instance.Remove(gameObject, "PoliceCar");
	}
	
    void OnBeginDriveIntro()
    {
        m_update = true;
    }

    void OnCompleteLevel(bool success)
    {
        // Per-frame updates stop here, so the engine pitches and the skid volume keep their last
        // values. The engine and skid loops themselves are not stopped here.
        m_update = false;
        AudioManager.instance.Remove(gameObject, "PoliceCar");
        AudioManager.instance.Stop(gameObject, "TimerWarnning");
    }

    void Update()
    {
        if(!isMusicPlaying && m_update)
        {
            AudioManager.instance.Play(gameObject, "Music_in_Game", "Sfx_Music_in_game_loop", 0.4f, true, 1.0f, false, 1, 500, 128, AudioRolloffMode.Linear, false);
            AudioManager.instance.Play(m_enemy.gameObject, "AI", "Sfx_other_vehicle's_engine_loop", 1, true, 1.0f, false, 0, 20, 128, AudioRolloffMode.Linear, false);
            AudioManager.instance.Play(gameObject, "EngineLow" , "Sfx_Police_LoRPM", 0.25f, true, 1.0f, false, 1, 500, 128, AudioRolloffMode.Linear, false);
            AudioManager.instance.Play(gameObject, "EngineHigh", "Sfx_Police_HiRPM", 0.25f, true, 0.0f, false, 1, 500, 128, AudioRolloffMode.Linear, false);
            AudioManager.instance.Play(gameObject, "Skidmark", "Sfx_SoftSkid_Loop", 1, true, 1.0f, false, 1, 500, 128, AudioRolloffMode.Linear, false);
            AudioManager.instance.Play(gameObject, "Sirene", "Sfx_sirene_loop_2", 0.05f, true, 1.0f, false, 1, 500, 128, AudioRolloffMode.Linear, false);
            
            // The starting pitches use a divisor of 15, but the per-frame targets use 20. At 7.5
            // units/s both pitches start at 0.5, then drift toward 0.625 (low) and 0.375 (high).
            m_audioSourceLow.pitch = 1.0f - Mathf.Clamp01(m_rigidbody.velocity.magnitude / 15.0f);
            m_audioSourceHi.pitch = Mathf.Clamp01(m_rigidbody.velocity.magnitude / 15.0f);

            isMusicPlaying = true;
        }

        if(m_update)
    	{
            // The target is speed over 20. At 10 units/s both aim at 0.5; above 20 they hold at 0
            // and 1.
            float currentPitch = Mathf.Clamp01(m_rigidbody.velocity.magnitude / 20.0f);

            // Time.deltaTime as the Lerp factor closes only that fraction of the gap each frame,
            // so pitch trails speed. For example, with the low pitch at 1.0, a target of 0.5 and a
            // 0.02 s frame, the low pitch becomes 0.99.
            m_audioSourceLow.pitch = Mathf.Lerp(m_audioSourceLow.pitch, 1.0f - currentPitch, Time.deltaTime);
            m_audioSourceHi.pitch  = Mathf.Lerp(m_audioSourceHi.pitch , currentPitch, Time.deltaTime);

            // Skid volume follows intensity scaled by 10, so an Intensity of 0.05 gives a volume
            // of 0.5.
            AudioManager.instance.Volume(gameObject, "Skidmark", m_physicsVehicleSkidmarks.Intensity * 10.0f);

            // The isPlaying check keeps the loop from restarting every frame. Within this class,
            // only OnCompleteLevel stops it.
            if(m_gameTimer.remaining < WarningTimer && !AudioManager.instance.isPlaying(gameObject, "TimerWarnning"))
            {
                AudioManager.instance.Play(gameObject, "TimerWarnning", "Sfx_timer_warning_loop", 1.0f, true, 1.0f, false, 1, 500, 128, AudioRolloffMode.Linear, false);
            }
        }
    }
    
	void OnBoost()
    {
        // PlayAudio does not read its id argument, so passing null has no effect on the result.
        PlayAudio(AudioPoliceEmergnecy.Boost, null);
	}
}
