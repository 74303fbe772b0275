/*
 * Plays the player vehicle's sounds in a driving level: music, low and high engine loops, a skid
 * loop, and impact, boost and stud sounds chosen by Messenger events. Awake adds the named sources
 * on this object and finds the Player's Rigidbody and PhysicsVehicleSkidmarks. BeginDriveIntro
 * sets m_update. Update then starts the music and loops on its first such frame, and on every
 * frame sets both engine pitches from speed and the skid volume from skid intensity. A completed
 * level clears m_update and removes the Truck source.
 */
using UnityEngine;

public class EmergencyCallAudio : MonoBehaviour
{
	private  AudioSource m_audioSourceHi;
	private  AudioSource m_audioSourceLow;
	private  AudioSource m_audioSourceSkidmark;

	/// <summary>
	/// Set by BeginDriveIntro and cleared by CompleteLevel. It gates both the one-time start and
	/// the per-frame pitch and skid updates.
	/// </summary>
	private bool m_update;
	private Rigidbody m_rigidbody;
	private PhysicsVehicleSkidmarks m_physicsVehicleSkidmarks;

    private bool isMusicPlaying;
      
	private void Awake()
	{
		Messenger<AudioPoliceEmergnecy, string>.AddListener("Audio", PlayAudio);
		Messenger.AddListener("BeginDriveIntro", OnBeginDriveIntro);
		Messenger.AddListener("SkipCinematic", StopCinematicsAudio);
		Messenger.AddListener("CompleteOutro", OnCompleteOutro);

		Messenger.AddListener("BeginIntro", PlayIntro);
		Messenger.AddListener("BeginOutro", PlayOutro);

		Messenger<bool>.AddListener("CompleteLevel", OnCompleteLevel);

		Messenger.AddListener("Boost", OnBoost);

		m_audioSourceLow = SingletonBehaviour<AudioManager>.instance.AddAudioSource(gameObject, "EngineLow");
		m_audioSourceHi = SingletonBehaviour<AudioManager>.instance.AddAudioSource(gameObject, "EngineHigh");
		SingletonBehaviour<AudioManager>.instance.AddAudioSource(gameObject, "Skidmark");

        SingletonBehaviour<AudioManager>.instance.AddAudioSource(gameObject, "Music_in_Game");

		SingletonBehaviour<AudioManager>.instance.AddAudioSource(gameObject, "Truck");
		SingletonBehaviour<AudioManager>.instance.AddAudioSource(gameObject, "UI");

		// Both components are read from the tagged object itself, not from its children, and
		// Update reads them on every frame.
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		m_rigidbody = player.GetComponent<Rigidbody>();
		m_physicsVehicleSkidmarks = player.GetComponent<PhysicsVehicleSkidmarks>();

       
	}

	private void OnDestroy()
	{
		Messenger<AudioPoliceEmergnecy, string>.RemoveListener("Audio", PlayAudio);
		Messenger.RemoveListener("BeginDriveIntro", OnBeginDriveIntro);
		Messenger.RemoveListener("SkipCinematic", StopCinematicsAudio);
		Messenger.RemoveListener("CompleteOutro", OnCompleteOutro);

		Messenger.RemoveListener("BeginIntro", PlayIntro);
		Messenger.RemoveListener("BeginOutro", PlayOutro);

		Messenger<bool>.RemoveListener("CompleteLevel", OnCompleteLevel);

		Messenger.RemoveListener("Boost", OnBoost);
	}
		

	private void PlayAudio(AudioPoliceEmergnecy audio, string id)
	{
		switch (audio) 
		{
		case AudioPoliceEmergnecy.HittingCar:
			SingletonBehaviour<AudioManager>.instance.PlayOneShot(gameObject, "Truck", "Sfx_Hitting_a_car", 1f, 1f, 1f, 1f, 500f, 128, AudioRolloffMode.Logarithmic, false);
			break;
		case AudioPoliceEmergnecy.HittingSidewalk:
			// The sidewalk sound is skipped while the Truck source reports that it is playing, so
			// repeated contacts do not restart it.
			if (!SingletonBehaviour<AudioManager>.instance.isPlaying(gameObject, "Truck")) 
			{
				SingletonBehaviour<AudioManager>.instance.Play(gameObject, "Truck", "Sfx_Hitting_sidewalk", 1f, false, 1f, false, 1f, 500f, 128, AudioRolloffMode.Logarithmic, false);
			}
			break;
		case AudioPoliceEmergnecy.Boost:
			SingletonBehaviour<AudioManager>.instance.PlayOneShot(gameObject, "Truck", "Sfx_stud_boost", 1f, 1f, 1f, 1f, 500f, 128, AudioRolloffMode.Logarithmic, false);
			break;
		case AudioPoliceEmergnecy.Stud:
			SingletonBehaviour<AudioManager>.instance.PlayOneShot(gameObject, "UI", "Sfx_stud_collected", 1f, 1f, 1f, 1f, 500f, 128, AudioRolloffMode.Logarithmic, false);
			break;
			
		}
	}

	private void OnCompleteOutro()
	{
		StopCinematicsAudio();

        SingletonBehaviour<AudioManager>.instance.Play(gameObject, "Music_in_Game", "Sfx_Music_in_game_loop", 0.4f, true, 1f, false, 1f, 500f, 128, AudioRolloffMode.Logarithmic, false);
    }

	private void StopCinematicsAudio()
	{
	}

	private void PlayIntro()
	{
	}

	private void PlayOutro()
	{
		SingletonBehaviour<AudioManager>.instance.Remove(gameObject, "Truck");
		SingletonBehaviour<AudioManager>.instance.StopAll();
	}

	private void OnBeginDriveIntro()
	{ 
		m_update = true;
	}

	/// <summary>
	/// Runs for success and failure alike: Update stops driving the loops, and the Truck source is
	/// removed.
	/// </summary>
	private void OnCompleteLevel(bool success)
	{
		m_update = false;
		SingletonBehaviour<AudioManager>.instance.Remove(gameObject, "Truck");
	}

	private void Update()
	{
        // Runs on the first frame with m_update set. isMusicPlaying is never cleared, so these
        // loops start once per object.
        if (!isMusicPlaying && m_update)
        {
            SingletonBehaviour<AudioManager>.instance.Play(gameObject, "Music_in_Game", "Sfx_Music_in_game_loop", 0.4f, true, 1f, false, 1f, 500f, 128, AudioRolloffMode.Logarithmic, false);
			SingletonBehaviour<AudioManager>.instance.Play(gameObject, "EngineLow", "Sfx_player's _vehicle_engine_low_rpm_loop", 0.6f, true, 1f, false, 1f, 500f, 128, AudioRolloffMode.Logarithmic, false);
			SingletonBehaviour<AudioManager>.instance.Play(gameObject, "EngineHigh", "Sfx_Player's_vehicle_engine", 0.6f, true, 0f, false, 1f, 500f, 128, AudioRolloffMode.Logarithmic, false);
			SingletonBehaviour<AudioManager>.instance.Play(gameObject, "Skidmark", "Sfx_SoftSkid_Loop", 1f, true, 1f, false, 1f, 500f, 128, AudioRolloffMode.Logarithmic, false);

			// Pitches are set directly here so the loops start matched to the current speed. At a
			// speed of 6 the ratio is 0.4, giving 0.6 for the low loop and 0.4 for the high loop.
			m_audioSourceLow.pitch = 1f - Mathf.Clamp01(m_rigidbody.velocity.magnitude / 15f);
			m_audioSourceHi.pitch = Mathf.Clamp01(m_rigidbody.velocity.magnitude / 15f);

            isMusicPlaying = true;
        }
	
		if (m_update) 
		{
			// 15 counts as full speed: at 7.5 speed is 0.5, so both loops aim for a pitch of 0.5.
			// At rest the low loop aims for 1 and the high loop for 0; above 15 they hold at 0 and 1.
			const float maxSpeed = 15f;
			float speed = Mathf.Clamp01(m_rigidbody.velocity.magnitude / maxSpeed);

			m_audioSourceLow.pitch = Mathf.Lerp(m_audioSourceLow.pitch, 1f - speed, Time.deltaTime);
			m_audioSourceHi.pitch = Mathf.Lerp(m_audioSourceHi.pitch, speed, Time.deltaTime);

			// Skid intensity is scaled by 10, so an intensity of 0.05 gives a volume of 0.5.
			SingletonBehaviour<AudioManager>.instance.Volume(gameObject, "Skidmark", m_physicsVehicleSkidmarks.Intensity * 10f);
		}
	}

	/// <summary>
	/// The Boost message plays the same sound as the Boost audio case, with no id.
	/// </summary>
	private void OnBoost()
	{
		PlayAudio(AudioPoliceEmergnecy.Boost, null);
	}
}
