/*
 * Drives the racing level's sound from broadcast messages and from the car's state each frame.
 * Awake finds the opponent bot and the Player-tagged Racer, subscribes handlers to the Messenger,
 * and registers named AudioManager channels on this object and on the opponent; OnDestroy
 * unsubscribes the same handlers. Event sounds arrive through PlayAudio. "CompleteCountdown"
 * starts the engine and skid loops and turns on the per-frame pitch and volume updates, and
 * "BeginOutro" stops all sound.
 */
using UnityEngine;

public class RacerAudio : MonoBehaviour {
	
	public enum Audio
	{
		CompletingLap = 0,
		PositionDown = 1,
		PositionUp = 2,
		CountDown = 3,
		CountdownGo = 4,
		PlayerSkidmark = 5,
		OpponentSkidmark = 6,
		Skidmark = 7,
	};
	
	private AudioSource m_audioSourceEngineHigh;
	private AudioSource m_audioSourceAIEngine;
	private bool m_update;
	private Racer m_racer;
	private RacerBot m_racerBot;
	private GameObject m_enemy;
	private bool isMusicPlaying;
	private bool introCompleted;
	
	private void Awake()
	{
		// Requires a RacerBot in the scene and a Player-tagged object carrying a Racer; the
		// opponent's engine and crash channels are registered on the bot's own GameObject.
		m_racerBot = FindObjectOfType(typeof(RacerBot)) as RacerBot;
		m_enemy = m_racerBot.gameObject;
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		m_racer = player.GetComponent<Racer>();
        Messenger<Audio, string>.AddListener("Audio", PlayAudio);
		Messenger.AddListener("CompleteIntro", OnCompleteIntro);
		Messenger.AddListener("SkipCinematic", StopCinematicsAudio);
		Messenger.AddListener("CompleteOutro", OnCompleteOutro);
		Messenger.AddListener("BeginIntro", PlayIntro);
		Messenger.AddListener("BeginOutro", PlayOutro);
		Messenger.AddListener("CompleteCountdown", OnStart);
		
		AudioManager.instance.AddAudioSource(gameObject, "Music_in_Game", false);
		AudioManager.instance.AddAudioSource(gameObject, "UI", false);
		AudioManager.instance.AddAudioSource(m_enemy, "AICrashed", false);
		AudioManager.instance.AddAudioSource(gameObject, "PlayerCrashed", false);
		AudioManager.instance.AddAudioSource(gameObject, "Skidmark", false);
		AudioManager.instance.AddAudioSource(gameObject, "EngineLow", false);
		// Only the two engine-pitch channels are kept as fields, because Update sets their
		// AudioSource pitch directly each frame.
		m_audioSourceEngineHigh = AudioManager.instance.AddAudioSource(gameObject, "EngineHigh", false);
		m_audioSourceAIEngine = AudioManager.instance.AddAudioSource(m_enemy, "AIEngine", false);
	}
	
	private void OnDestroy()
	{
        Messenger<Audio, string>.RemoveListener("Audio", PlayAudio);
		Messenger.RemoveListener("CompleteIntro", OnCompleteIntro);
		Messenger.RemoveListener("SkipCinematic", StopCinematicsAudio);
		Messenger.RemoveListener("CompleteOutro", OnCompleteOutro);
		Messenger.RemoveListener("BeginIntro", PlayIntro);
		Messenger.RemoveListener("BeginOutro", PlayOutro);
		Messenger.RemoveListener("CompleteCountdown", OnStart);
	}
	
	/// <summary>
	/// Plays the sound for one event; id is not read. The PlayerCrashed and Skidmark channels are
	/// kept exclusive: each skid case stops the other channel before playing its own clip.
	/// </summary>
	private void PlayAudio(Audio audio, string id)
	{
		switch(audio)
		{
		case Audio.CompletingLap:
			AudioManager.instance.PlayOneShot(gameObject, "UI", "Sfx_completing_a_lap");
			break;
		case Audio.CountDown:
			AudioManager.instance.Play(gameObject, "UI", "Sfx_starting_countdown_1_2_3");
			break;
		case Audio.CountdownGo:
			AudioManager.instance.Play(gameObject, "UI", "Sfx_starting_countdown_go");
			break;
		case Audio.PositionDown:
			AudioManager.instance.PlayOneShot(gameObject, "UI", "Sfx_position_down");
			break;
		case Audio.PositionUp:
			AudioManager.instance.PlayOneShot(gameObject, "UI", "Sfx_position_up");
			break;
		case Audio.PlayerSkidmark:
			AudioManager.instance.Stop(gameObject, "Skidmark");
			AudioManager.instance.Play(gameObject, "PlayerCrashed", "Sfx_Player_HardSkid");
			break;
		case Audio.OpponentSkidmark:
			AudioManager.instance.Play(m_enemy, "AICrashed", "Sfx_Opponent_HardSkid");
			break;
		case Audio.Skidmark:
			AudioManager.instance.Stop(gameObject, "PlayerCrashed");
			AudioManager.instance.Play(gameObject, "Skidmark", "Sfx_SoftSkid_Loop");
			break;
		}
	}
	
	private void OnCompleteOutro()
	{
		StopCinematicsAudio();
		AudioManager.instance.Play(gameObject, "Music_in_Game", "Sfx_Music_in_game_loop", 0.4f, true);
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
	
	private void OnCompleteIntro()
	{
		introCompleted = true;
	}
	
	/// <summary>
	/// Runs on "CompleteCountdown". It starts looping engine sounds for the player and the opponent
	/// plus the soft skid loop, then sets m_update so Update begins steering pitch and skid volume.
	/// </summary>
	private void OnStart()
	{
		AudioManager.instance.Play(gameObject, "EngineLow", "Sfx_RaceCarEngine", 0.25f, true);
		AudioManager.instance.Play(gameObject, "EngineHigh", "sfx_Player_vehicle_engine_loop", 0.25f, true);
		AudioManager.instance.Play(m_enemy, "AIEngine", "Sfx_opponent_vehicle_engine_loop", 0.3f, true, 1.0f, false, 1.0f, 50.0f);
		AudioManager.instance.Play(gameObject, "Skidmark", "Sfx_SoftSkid_Loop", 1.0f, true, 1.0f, false, 0.0f, 0.0f, 1);
		m_update = true;
	}
	
	private void Update()
	{
		// introCompleted is set by the intro message. isMusicPlaying limits this block to a single
		// frame, which starts the music and the one-time motor start sounds.
		if(!isMusicPlaying && introCompleted)
		{
			AudioManager.instance.Play(gameObject, "Music_in_Game", "Sfx_Music_in_game_loop", 0.4f, true);
			AudioManager.instance.Play(gameObject, "EngineLow", "Sfx_player's_motor_start_loop", 0.3f);
			AudioManager.instance.Play(m_enemy, "AIEngine", "Sfx_opponent_motor_start_loop", 0.3f, false, 1.0f, false, 1.0f, 50.0f);
			isMusicPlaying = true;
		}
		
		if(m_update)
		{
			// Ratio of current to maximum player speed; for example, speed 30 with maxSpeed 60
			// gives 0.5.
			float speedRatio = m_racer.speed / m_racer.maxSpeed;
			// Moves pitch toward 1 + 2 × ratio (2.0 at half speed, 3.0 at full speed) by a
			// Time.deltaTime fraction per frame, so the pitch glides rather than jumps.
			m_audioSourceEngineHigh.pitch = Mathf.Lerp(m_audioSourceEngineHigh.pitch, 1.0f + 2.0f * speedRatio, Time.deltaTime);
			// Skid volume scales linearly with the racer's skid value; for example, skid 0.05
			// gives volume 1.0.
			AudioManager.instance.Volume(gameObject, "Skidmark", m_racer.skid * 20.0f);
			
			// The opponent's engine pitch also follows the player's speed ratio, moving toward 1 +
			// ratio, a range of 1.0 to 2.0.
			m_audioSourceAIEngine.pitch = Mathf.Lerp(m_audioSourceAIEngine.pitch, 1.0f + 1.0f * speedRatio, Time.deltaTime);
		}
	}	
}
