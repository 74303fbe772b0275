/*
 * Plays the swamp boat level's music, ambience and boat sounds from Messenger broadcasts and the
 * boat's physics state. Awake subscribes handlers, registers nine named AudioManager channels and
 * finds the scene's PhysicsBoat, and OnDestroy removes the subscriptions. After "CompleteIntro",
 * the first Update starts the music, the ambience, both engine loops and the water loop. Later
 * frames cross-fade the moving and idle engine loops and bend the engine pitch by the boat's
 * speed. Level completion clears m_update and removes the boat-action channels; "BeginOutro" stops
 * all audio, and "CompleteOutro" removes the same channels and restarts music and ambience.
 */
using UnityEngine;

public class SwampPoliceAudio : MonoBehaviour {
	
	public enum AudioSwampPolice
	{
		Engine = 0,
		EngineStill = 1,
		Turns = 2,
		Laugh = 3,
		Boost = 4,
		Jump = 5,
		Hit = 6,
		Landing = 7,
		DropObstcales = 8,
		Stud = 9,
	};
	
	private AudioSource m_audioSourceEngine;
	private AudioSource m_audioSourceEngineStill;
	private bool m_update;
	private PhysicsBoat m_boat;
	private bool isMusicPlaying;
	private bool introCompleted;
	
	private void Awake()
	{
        Messenger<AudioSwampPolice, string>.AddListener("Audio", PlayAudio);
		Messenger.AddListener("CompleteIntro", OnCompleteIntro);
		Messenger.AddListener("SkipCinematic", StopCinematicsAudio);
		Messenger.AddListener("CompleteOutro", OnCompleteOutro);
		Messenger.AddListener("BeginIntro", PlayIntro);
		Messenger.AddListener("BeginOutro", PlayOutro);
		Messenger<bool>.AddListener("CompleteLevel", OnCompleteLevel);
		Messenger.AddListener("Boost", OnBoost);
		
		// The two engine sources are kept as fields because Update reads their current volume and
		// pitch each frame as the start point for its blends.
		m_audioSourceEngine = AudioManager.instance.AddAudioSource(gameObject, "Engine", false);
		m_audioSourceEngineStill = AudioManager.instance.AddAudioSource(gameObject, "EngineStill", false);
		AudioManager.instance.AddAudioSource(gameObject, "Water", false);
		AudioManager.instance.AddAudioSource(gameObject, "Music_in_Game", false);
		AudioManager.instance.AddAudioSource(gameObject, "Music_Ambiant_in_Game", false);
		AudioManager.instance.AddAudioSource(gameObject, "Boat", false);
		AudioManager.instance.AddAudioSource(gameObject, "Actions", false);
		AudioManager.instance.AddAudioSource(gameObject, "Hit", false);
		AudioManager.instance.AddAudioSource(gameObject, "UI", false);
		
		m_boat = FindObjectOfType(typeof(PhysicsBoat)) as PhysicsBoat;
		// A missing PhysicsBoat is only logged. Awake carries on, and Update reads m_boat once
		// m_update is set.
		if(m_boat == null)
		{
            Debug.LogError("Can't find the PhysicBoat script on the scene !");
		}
	}
	
	private void OnDestroy()
	{
        Messenger<AudioSwampPolice, string>.RemoveListener("Audio", PlayAudio);
		Messenger.RemoveListener("SkipCinematic", StopCinematicsAudio);
		Messenger.RemoveListener("CompleteIntro", OnCompleteIntro);
		Messenger.RemoveListener("CompleteOutro", OnCompleteOutro);
		Messenger.RemoveListener("BeginIntro", PlayIntro);
		Messenger.RemoveListener("BeginOutro", PlayOutro);
		Messenger<bool>.RemoveListener("CompleteLevel", OnCompleteLevel);
		Messenger.RemoveListener("Boost", OnBoost);
	}
	
	
	/// <summary>
	/// Looping cases start their clip only when isPlaying reports it is not already on that
	/// channel, so repeated messages leave a running loop untouched; one-shot cases play every
	/// time.
	/// </summary>
	private void PlayAudio(AudioSwampPolice audio, string extraData)
	{
		switch(audio)
		{
		case AudioSwampPolice.Engine:
			if(!AudioManager.instance.isPlaying(gameObject, "Engine", "Sfx_Player_engine_3"))
			{
				AudioManager.instance.Play(gameObject, "Engine", "Sfx_Player_engine_3", 0.5f, true);
			}
			break;
		case AudioSwampPolice.EngineStill:
			if(!AudioManager.instance.isPlaying(gameObject, "EngineStill", "Sfx_Player_engine_still_loop"))
			{
				AudioManager.instance.Play(gameObject, "EngineStill", "Sfx_Player_engine_still_loop", 0.4f, true);
			}
			break;
		case AudioSwampPolice.Turns:
			if(extraData == "Stop")
			{
				AudioManager.instance.Stop(gameObject, "Water");
			}
			else if(!AudioManager.instance.isPlaying(gameObject, "Water", "Sfx_Player_turning_loop"))
			{
				AudioManager.instance.Play(gameObject, "Water", "Sfx_Player_turning_loop", 0.3f, true);
			}
			break;
		case AudioSwampPolice.Jump:
			AudioManager.instance.PlayOneShot(gameObject, "Boat", "Sfx_engine_jump");
			break;
		case AudioSwampPolice.Boost:
			AudioManager.instance.PlayOneShot(gameObject, "Boat", "Sfx_boost", 0.6f);
			break;
		case AudioSwampPolice.Landing:
			AudioManager.instance.PlayOneShot(gameObject, "Boat", "Sfx_boat_landing");
			break;
		case AudioSwampPolice.Hit:
			// extraData comes from SwampPoliceHits as a Hits name or "Stop". Only "Mud",
			// "Obstacles" and "Stop" are handled, so other names such as "Island" play nothing.
			if(extraData == "Mud")
			{
				if(!AudioManager.instance.isPlaying(gameObject, "Hit", "Sfx_Hitting_mud_loop"))
				{
					AudioManager.instance.Play(gameObject, "Hit", "Sfx_Hitting_mud_loop", 0.7f, true);
				}
			}
			else if(extraData == "Obstacles")
			{
				AudioManager.instance.PlayOneShot(gameObject, "Hit", "Sfx_Hitting_breakable_obstacle");
			}
			else if(extraData == "Stop")
			{
				AudioManager.instance.Stop(gameObject, "Hit");
			}
			break;
		case AudioSwampPolice.Laugh:
			// The int form of Random.Range excludes its upper bound, so one of laugh clips 0 to 5
			// is picked.
			AudioManager.instance.PlayOneShot(gameObject, "Actions", "Sfx_Crook_laugh_" + Random.Range(0, 6), 0.6f);
			break;
		case AudioSwampPolice.DropObstcales:
			AudioManager.instance.PlayOneShot(gameObject, "Actions", "Sfx_Heavy_objects_dropped");
			break;	
		case AudioSwampPolice.Stud:
			AudioManager.instance.PlayOneShot(gameObject, "UI", "Sfx_stud_collected");
			break;
		}
	}
	
	private void OnCompleteOutro()
	{
		StopCinematicsAudio();
		AudioManager.instance.Remove(gameObject, "Actions");
		AudioManager.instance.Remove(gameObject, "Boat");
		AudioManager.instance.Remove(gameObject, "Hit");
		AudioManager.instance.Remove(gameObject, "Engine");
		AudioManager.instance.Remove(gameObject, "EngineStill");
		AudioManager.instance.Play(gameObject, "Music_in_Game", "Sfx_Swamp_ingame_loop", 0.5f, true);
		AudioManager.instance.Play(gameObject, "Music_Ambiant_in_Game", "Sfx_swamp_ambiant_sounds_loop", 0.2f, true);
	}
	
	private void StopCinematicsAudio()
	{
	}
	
	private void PlayIntro()
	{
	}
	
	private void PlayOutro()
	{
		AudioManager.instance.StopAll();
	}
	
	private void OnCompleteLevel(bool success)
	{
		// Clearing m_update stops Update from adjusting the Engine and EngineStill channels that
		// are removed below.
		m_update = false;
		AudioManager.instance.Remove(gameObject, "Actions");
		AudioManager.instance.Remove(gameObject, "Boat");
		AudioManager.instance.Remove(gameObject, "Hit");
		AudioManager.instance.Remove(gameObject, "Engine");
		AudioManager.instance.Remove(gameObject, "EngineStill");
	}
	
	private void OnCompleteIntro()
	{
		m_update = true;
		introCompleted = true;
	}
	
	private void Update()
	{
		if(!isMusicPlaying && introCompleted)
		{
			AudioManager.instance.Play(gameObject, "Music_in_Game", "Sfx_Swamp_ingame_loop", 0.4f, true);
			AudioManager.instance.Play(gameObject, "Music_Ambiant_in_Game", "Sfx_swamp_ambiant_sounds_loop", 0.2f, true);
			AudioManager.instance.Play(gameObject, "EngineStill", "Sfx_Player_engine_still_loop", 0.6f, true);
			AudioManager.instance.Play(gameObject, "Engine", "Sfx_Player_engine_3", 0.6f, true, 0.0f);
			// Passing null rather than "Stop" makes the Turns case start the water loop.
			PlayAudio(AudioSwampPolice.Turns, null);
			isMusicPlaying = true;
		}
		
		if(m_update)
		{
			// While the boat is jumping, pitch rises toward 1.5, ten times faster than the
			// ground-speed blend.
			if(m_boat.Jump)
			{
				m_audioSourceEngine.pitch = Mathf.Lerp(m_audioSourceEngine.pitch, 1.5f, Time.deltaTime * 10.0f);
			}
			else
			{
				// Speed divided by 15 gives the target pitch, which is later clamped to 0–1: 7.5
				// units/s gives 0.5, and anything from 15 up gives 1.0.
				float pitch = m_boat.rigidbody.velocity.magnitude / 15.0f;
				
				// Below 10 units/s the moving-engine loop fades toward silence and the idle loop
				// toward 0.6; at or above 10 the two swap.
				if(m_boat.rigidbody.velocity.magnitude < 10.0f)
				{
					AudioManager.instance.Volume(gameObject, "Engine", Mathf.Lerp(m_audioSourceEngine.volume, 0.0f, Time.deltaTime));
					AudioManager.instance.Volume(gameObject, "EngineStill", Mathf.Lerp(m_audioSourceEngineStill.volume, 0.6f, Time.deltaTime));
				}
				else
				{
					AudioManager.instance.Volume(gameObject, "Engine", Mathf.Lerp(m_audioSourceEngine.volume, 0.6f, Time.deltaTime));
					AudioManager.instance.Volume(gameObject, "EngineStill", Mathf.Lerp(m_audioSourceEngineStill.volume, 0.0f, Time.deltaTime));
				}
				m_audioSourceEngine.pitch = Mathf.Lerp(m_audioSourceEngine.pitch, Mathf.Clamp01(pitch), Time.deltaTime);
			}
		}
	}
	
	/// <summary>
	/// The "Boost" message is routed through the Boost case of PlayAudio.
	/// </summary>
	private void OnBoost()
	{
		PlayAudio(AudioSwampPolice.Boost, null);
	}
}
