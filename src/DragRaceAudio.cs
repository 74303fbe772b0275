/*
 * Drives the audio of a two-bike drag race from Messenger events: countdown and position cues,
 * per-bike boost and shift one-shots, and engine loops whose volume and pitch follow each bike's
 * speed. Awake finds the Player and Enemy bikes by tag and adds named sources on them and on this
 * object, keeping the four engine sources for direct reads. The intro starts idle loops, and the
 * end of the countdown starts the running loops and sets m_update. Update then cross-fades idle
 * and running loops and steers pitch on each frame. A late shift runs the pitch coroutine, which
 * takes over one bike's pitch for duration seconds; slow motion, the outro or a failed level stop
 * this blending.
 */
using UnityEngine;
using System.Collections;

public class DragRaceAudio : MonoBehaviour
{
	public enum AudioDragRace {
		Boost,
		Shift,
		LateShift,
		ChangeGear,
		CountDown,
		CountdownGo,
		PositionDown,
		PositionUp
	}

	/// <summary>
	/// Engine sources returned by AddAudioSource, held so that Update can read their current volume
	/// and set their pitch directly.
	/// </summary>
	private  AudioSource m_audioSourceEnginePlayer;
	private  AudioSource m_audioSourceEngineStillPlayer;
	private  AudioSource m_audioSourceEngineEnemy;
	private  AudioSource m_audioSourceEngineStillEnemy;

	private DragRaceBikeController m_player;
	private DragRaceBikeController m_enemy;
	/// <summary>
	/// True from the end of the countdown until slow motion or the outro. It gates the per-frame
	/// engine blending in Update.
	/// </summary>
	private bool m_update;

	/// <summary>
	/// Set while the pitch coroutine owns a bike's engine pitch, so Update leaves that pitch alone.
	/// </summary>
	private bool m_pitchPlayer;
	private bool m_pitchEnemy;
	/// <summary>
	/// Seconds that the late-shift pitch wobble lasts.
	/// </summary>
	private float duration = 1f;

    private bool isMusicPlaying;
    private bool introCompleted;

	private void Awake()
	{
		Messenger<AudioDragRace, string>.AddListener("Audio", PlayAudio);
		Messenger.AddListener("SlowMotion", OnSlowMotion);
		Messenger.AddListener("CompleteIntro", OnCompleteIntro);
		Messenger.AddListener("CompleteCountdown", OnStart);
		Messenger.AddListener("SkipCinematic", StopCinematicsAudio);
		Messenger.AddListener("CompleteOutro", OnCompleteOutro);

		Messenger.AddListener("BeginIntro", PlayIntro);
		Messenger.AddListener("BeginOutro", PlayOutro);

		Messenger<bool>.AddListener("CompleteLevel", OnCompleteLevel);



		// Each tagged object must carry a DragRaceBikeController on itself or on a child. Per-bike
		// sources are added to the controller's object, so bike sounds come from that object.
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		m_player = player.GetComponentInChildren<DragRaceBikeController> ();

		GameObject enemy = GameObject.FindGameObjectWithTag("Enemy");
		m_enemy = enemy.GetComponentInChildren<DragRaceBikeController> ();
         
		m_audioSourceEnginePlayer = SingletonBehaviour<AudioManager>.instance.AddAudioSource(m_player.gameObject, "Engine");
		m_audioSourceEngineStillPlayer = SingletonBehaviour<AudioManager>.instance.AddAudioSource(m_player.gameObject, "EngineStill");
		m_audioSourceEngineEnemy = SingletonBehaviour<AudioManager>.instance.AddAudioSource(m_enemy.gameObject, "Engine");
		m_audioSourceEngineStillEnemy = SingletonBehaviour<AudioManager>.instance.AddAudioSource(m_enemy.gameObject, "EngineStill");

		SingletonBehaviour<AudioManager>.instance.AddAudioSource(gameObject, "Background");
		SingletonBehaviour<AudioManager>.instance.AddAudioSource(gameObject, "Music_in_Game");
		SingletonBehaviour<AudioManager>.instance.AddAudioSource(gameObject, "UI");
		SingletonBehaviour<AudioManager>.instance.AddAudioSource(gameObject, "EnfgineAtStart");
		SingletonBehaviour<AudioManager>.instance.AddAudioSource(m_player.gameObject, "Shift");
		SingletonBehaviour<AudioManager>.instance.AddAudioSource(m_player.gameObject, "Boost");

		SingletonBehaviour<AudioManager>.instance.AddAudioSource(m_enemy.gameObject, "Shift");
		SingletonBehaviour<AudioManager>.instance.AddAudioSource(m_enemy.gameObject, "Boost");
	}

	private void OnDestroy()
	{
		Messenger<AudioDragRace, string>.RemoveListener("Audio", PlayAudio);
		Messenger.RemoveListener("SlowMotion", OnSlowMotion);
		Messenger.RemoveListener("SkipCinematic", StopCinematicsAudio);
		Messenger.RemoveListener("CompleteIntro", OnCompleteIntro);
		Messenger.RemoveListener("CompleteOutro", OnCompleteOutro);

		Messenger.RemoveListener("BeginIntro", PlayIntro);
		Messenger.RemoveListener("BeginOutro", PlayOutro);

		Messenger<bool>.RemoveListener("CompleteLevel", OnCompleteLevel);
		Messenger.RemoveListener("CompleteCountdown", OnStart);
	}

	private void PlayAudio(AudioDragRace audio, string extraData)
	{
		GameObject go = null;
		AudioSource source = null;

		// "Player" selects the player bike, and any other non-empty string selects the enemy. With
		// null or empty extraData, go and source stay null, so the bike cases do nothing while the
		// UI cases still play.
		if (!string.IsNullOrEmpty(extraData)) 
		{
			go = extraData.Equals ("Player") ? m_player.gameObject : m_enemy.gameObject;
			source = extraData.Equals ("Player") ? m_audioSourceEnginePlayer : m_audioSourceEngineEnemy;
		}
		
		switch (audio) 
		{
		case AudioDragRace.CountDown:
			SingletonBehaviour<AudioManager>.instance.Play(gameObject, "UI", "Sfx_starting_countdown_1_2_3", 1f, false, 1f, false, 1f, 500f, 128, AudioRolloffMode.Logarithmic, false);
			break;
		case AudioDragRace.CountdownGo:
			SingletonBehaviour<AudioManager>.instance.Play(gameObject, "UI", "Sfx_starting_countdown_go", 1f, false, 1f, false, 1f, 500f, 128, AudioRolloffMode.Logarithmic, false);
			break;
		case AudioDragRace.PositionDown:
			SingletonBehaviour<AudioManager>.instance.PlayOneShot(gameObject, "UI", "Sfx_position_down",1f, 1f, 1f, 1f, 500f, 128, AudioRolloffMode.Logarithmic, false);
			break;
		case AudioDragRace.PositionUp:
			SingletonBehaviour<AudioManager>.instance.PlayOneShot(gameObject, "UI", "Sfx_position_up",1f, 1f, 1f, 1f, 500f, 128, AudioRolloffMode.Logarithmic, false);
			break;
		case AudioDragRace.Boost:
			if(go != null){
				SingletonBehaviour<AudioManager>.instance.PlayOneShot(go, "Boost", "Sfx_boost",0.6f, 1f, 1f, 1f, 50f, 128, AudioRolloffMode.Logarithmic, false);
			}
			break;
		case AudioDragRace.Shift:
			if(go != null){
				SingletonBehaviour<AudioManager>.instance.PlayOneShot(go, "Shift", "Sfx_gear_change_1",0.6f, 1f, 1f, 1f, 50f, 128, AudioRolloffMode.Logarithmic, false);
			}
			break;
		// A late shift plays the skid one-shot and starts the pitch coroutine by name, passing it
		// the same bike string.
		case AudioDragRace.LateShift:
			if(go != null)
			{
				SingletonBehaviour<AudioManager>.instance.PlayOneShot(go, "Shift", "Sfx_Player_HardSkid",0.6f, 1f, 1f, 1f, 50f, 128, AudioRolloffMode.Logarithmic, false);
				StartCoroutine("pitch", extraData);
			}
			break;
		// Changing gear snaps the bike's engine pitch back to 1, and Update then glides it toward
		// its speed target again.
		case AudioDragRace.ChangeGear:
			if (source != null) {
				source.pitch = 1f;
			}
			break;
		}		
	}

	/// <summary>
	/// Runs when the countdown completes. It starts both running loops and enables Update, which
	/// fades these loops in and the idle loops out as the bikes move.
	/// </summary>
	private void OnStart()
	{ 
		SingletonBehaviour<AudioManager>.instance.Play(m_player.gameObject, "Engine", "Sfx_engine_loop", 0.5f, true, 0f, false, 1f, 50f, 128, AudioRolloffMode.Logarithmic, false);
		SingletonBehaviour<AudioManager>.instance.Play(m_enemy.gameObject, "Engine", "Sfx_engine_loop", 0.5f, true, 0f, false, 1f, 50f, 128, AudioRolloffMode.Logarithmic, false);

		m_update = true;
	}

	/// <summary>
	/// Also reached from OnCompleteLevel on failure. Coroutines stop first so none keeps writing a
	/// pitch, and m_update is cleared so Update no longer reads the engine sources removed here.
	/// The music and crowd loops then play on this object.
	/// </summary>
	private void OnCompleteOutro()
	{
		StopAllCoroutines();
		StopCinematicsAudio();
		m_update = false;

		SingletonBehaviour<AudioManager>.instance.Remove(m_player.gameObject, "Boost");
		SingletonBehaviour<AudioManager>.instance.Remove(m_player.gameObject, "Shift");
		SingletonBehaviour<AudioManager>.instance.Remove(m_player.gameObject, "Engine");
		SingletonBehaviour<AudioManager>.instance.Remove(m_player.gameObject, "EngineStill");

		SingletonBehaviour<AudioManager>.instance.Remove(m_enemy.gameObject, "Boost");
		SingletonBehaviour<AudioManager>.instance.Remove(m_enemy.gameObject, "Shift");
		SingletonBehaviour<AudioManager>.instance.Remove(m_enemy.gameObject, "Engine");
		SingletonBehaviour<AudioManager>.instance.Remove(m_enemy.gameObject, "EngineStill");

		SingletonBehaviour<AudioManager>.instance.Remove(gameObject, "EnfgineAtStart");

		SingletonBehaviour<AudioManager>.instance.Play (gameObject,"Music_in_Game","Sfx_Music_in_game_loop",0.4f,true, 1f,false, 1f, 500f, 128, AudioRolloffMode.Logarithmic,false);
		SingletonBehaviour<AudioManager>.instance.Play (gameObject,"Background","Sfx_crowd_loop",0.3f,true, 1f,false, 1f, 500f, 128, AudioRolloffMode.Logarithmic,false);
	}

	/// <summary>
	/// Only failure is handled here; success leaves the sounds to the outro messages.
	/// </summary>
	private void OnCompleteLevel(bool success)
	{
		if (!success) 
		{
			OnCompleteOutro ();
		}
	}

	private void StopCinematicsAudio()
	{
	}

	private void PlayIntro()
	{
	}

	/// <summary>
	/// StopAllCoroutines ends any pitch wobble before all audio stops.
	/// </summary>
	private void PlayOutro()
	{
		StopAllCoroutines();
		SingletonBehaviour<AudioManager>.instance.StopAll();
	}


	/// <summary>
	/// Starts the start clip and both idle loops, passing 0.7 for the player and 0.5 for the enemy,
	/// the same values Update uses as each bike's EngineStill volume target. Setting introCompleted
	/// lets Update start the music.
	/// </summary>
	private void OnCompleteIntro()
	{
		SingletonBehaviour<AudioManager>.instance.Play(gameObject, "EnfgineAtStart", "Sfx_start_1", 0.5f, false, 1f, false, 1f, 500f, 128, AudioRolloffMode.Logarithmic, false);
		SingletonBehaviour<AudioManager>.instance.Play(m_player.gameObject, "EngineStill", "Sfx_engine_still_loop_1", 0.7f, true, 1f, false, 1f, 50f, 128, AudioRolloffMode.Logarithmic, false);
		SingletonBehaviour<AudioManager>.instance.Play(m_enemy.gameObject, "EngineStill", "Sfx_engine_still_loop_1", 0.5f, true, 1f, false, 1f, 50f, 128, AudioRolloffMode.Logarithmic, false);

	    introCompleted = true;
    }

	/// <summary>
	/// The same "Player" test as in PlayAudio picks the source and the flag, so any other string
	/// acts on the enemy.
	/// </summary>
	private IEnumerator pitch(string data)
	{
		AudioSource source = data.Equals ("Player") ? m_audioSourceEnginePlayer : m_audioSourceEngineEnemy;

		if (data.Equals ("Player")) 
		{
			m_pitchPlayer = true;
		} 
		else
		{
			m_pitchEnemy = true;
		}
		
		float time = 0f;

		// time reaches duration after about one second of frames, which is about 60 iterations at
		// 60 fps.
		while(time < duration)
		{
			time += Time.deltaTime;
			// The target pitch swings between 1 and 1.5 (PingPong over 0.5 at 25 times game time).
			// The Lerp factor time grows from 0 to 1, so the pitch follows the target more
			// closely as the wobble ends.
			source.pitch = Mathf.Lerp(source.pitch,1f + Mathf.PingPong(Time.time*25, 0.5f),time);
			// Yielding 0 resumes the loop on the next frame.
			yield return 0;
		}

		// Hands pitch control back to Update, which glides from the wobbled pitch toward its speed
		// target.
		if (data.Equals ("Player")) 
		{
			m_pitchPlayer = false;
		} 
		else
		{
			m_pitchEnemy = false;
		}
	}

	/// <summary>
	/// Slow motion silences everything and stops both the blending and any wobble. Only OnStart
	/// sets m_update again.
	/// </summary>
	private void OnSlowMotion()
	{
        SingletonBehaviour<AudioManager>.instance.StopAll();
		m_update = false;
		StopAllCoroutines();
	}

    private void Update()
    {
        if (!isMusicPlaying && introCompleted)
        {
            SingletonBehaviour<AudioManager>.instance.Play(gameObject, "Music_in_Game", "Sfx_Music_in_game_loop", 0.4f, true, 1f, false, 1f, 500f, 128, AudioRolloffMode.Logarithmic, false);
            isMusicPlaying = true;
        }

		if (m_update) 
		{
			// speed is the bike's fraction of its top speed. Only a negative value counts as
			// stopped; at 0 or more, the running loop is faded in.
			float speed = m_player.Speed / m_player.MaxSpeed;

			if (speed < 0f) 
			{
				// Lerp with Time.deltaTime closes that fraction of the gap on each frame. At 0.02
				// s, a volume of 0.2 heading for 0.7 becomes 0.21, so fades take seconds rather
				// than snapping.
				SingletonBehaviour<AudioManager>.instance.Volume(m_player.gameObject, "Engine", Mathf.Lerp (m_audioSourceEnginePlayer.volume, 0f, Time.deltaTime));
				SingletonBehaviour<AudioManager>.instance.Volume(m_player.gameObject, "EngineStill", Mathf.Lerp (m_audioSourceEngineStillPlayer.volume, 0.7f, Time.deltaTime));
			} 
			else 
			{
				SingletonBehaviour<AudioManager>.instance.Volume(m_player.gameObject, "Engine", Mathf.Lerp (m_audioSourceEnginePlayer.volume, 0.7f, Time.deltaTime));
				SingletonBehaviour<AudioManager>.instance.Volume(m_player.gameObject, "EngineStill", Mathf.Lerp (m_audioSourceEngineStillPlayer.volume, 0f, Time.deltaTime));
			}

			if (!m_pitchPlayer) 
			{
				// The target pitch is 0.5 plus speed, so half of top speed aims for 1.0. With the
				// enemy's base of 0.8, the same speed aims for 1.3.
				m_audioSourceEnginePlayer.pitch = Mathf.Lerp(m_audioSourceEnginePlayer.pitch, 0.5f + speed, Time.deltaTime);
			}

			speed = m_enemy.Speed / m_enemy.MaxSpeed;

			if (speed < 0f) 
			{
				SingletonBehaviour<AudioManager>.instance.Volume(m_enemy.gameObject, "Engine", Mathf.Lerp (m_audioSourceEngineEnemy.volume, 0f, Time.deltaTime));
				SingletonBehaviour<AudioManager>.instance.Volume(m_enemy.gameObject, "EngineStill", Mathf.Lerp (m_audioSourceEngineStillEnemy.volume, 0.5f, Time.deltaTime));
			} 
			else 
			{
				// The enemy mirrors the player with quieter levels, 0.5 instead of 0.7.
				SingletonBehaviour<AudioManager>.instance.Volume(m_enemy.gameObject, "Engine", Mathf.Lerp (m_audioSourceEngineEnemy.volume, 0.5f, Time.deltaTime));
				SingletonBehaviour<AudioManager>.instance.Volume(m_enemy.gameObject, "EngineStill", Mathf.Lerp (m_audioSourceEngineStillEnemy.volume, 0f, Time.deltaTime));
			}

			if (!m_pitchEnemy) 
			{
				m_audioSourceEngineEnemy.pitch = Mathf.Lerp(m_audioSourceEngineEnemy.pitch, 0.8f + speed, Time.deltaTime);
			}
		}
	}
}
