/*
 * Routes gameplay sound requests to named audio sources on this object, which the AudioManager
 * singleton holds. Requests arrive through Messenger on the "Audio" channel as an AudioEnum value
 * plus a string. Awake subscribes the handlers and creates the sources, and OnDestroy removes the
 * same six listeners. Update starts the looping music and ambience once a "CompleteIntro" message
 * has set introCompleted, and isMusicPlaying keeps that to a single start. "CompleteOutro" also
 * starts those loops, while "BeginOutro" stops every sound.
 */
using UnityEngine;

public class ThiefRaidAudio : MonoBehaviour {

	public enum AudioEnum
	{
		Dodging,
		jumping,
		Slidding,
		PoleSlide,
		WireDown,
		MissingADive,
		WireUp,
		Running,
		Catching,
	}

	bool isMusicPlaying ;
	bool introCompleted ;

	/// <summary>
	/// Suffix of the next running clip, cycling from 4 to 8. Because it is static, every instance
	/// of this class shares it.
	/// </summary>
	static int m_count = 4;

	private AudioSource m_truningSource;
	private AudioSource m_engineSource;
	private Runner m_runner;
	private Movement m_movement;
	private SpeedController m_speedController;

	void Awake()
	{
		Messenger<AudioEnum, string>.AddListener("Audio",PlayAudio);
		Messenger.AddListener("CompleteIntro", OnCompleteIntro);
		Messenger.AddListener("SkipCinematic",StopCinematicsAudio);
		Messenger.AddListener("CompleteOutro",OnCompleteOutro);
		Messenger.AddListener("BeginIntro", PlayIntro);
		Messenger.AddListener("BeginOutro", PlayOutro);
		//Audio source
		SingletonBehaviour<AudioManager>.instance.AddAudioSource(this.gameObject, "Music_in_Game", false);
		SingletonBehaviour<AudioManager>.instance.AddAudioSource(this.gameObject, "Evironment", false);
		SingletonBehaviour<AudioManager>.instance.AddAudioSource(this.gameObject, "Event", false);
		SingletonBehaviour<AudioManager>.instance.AddAudioSource(this.gameObject, "Running", false);
		SingletonBehaviour<AudioManager>.instance.AddAudioSource(this.gameObject, "Rope", false);
	}

	void OnDestroy()
	{
		Messenger<AudioEnum, string>.RemoveListener("Audio", PlayAudio);
		Messenger.RemoveListener("CompleteIntro",OnCompleteIntro);
		Messenger.RemoveListener("SkipCinematic",StopCinematicsAudio);
		Messenger.RemoveListener("CompleteOutro",OnCompleteOutro);
		Messenger.RemoveListener("BeginIntro", PlayIntro);
		Messenger.RemoveListener("BeginOutro", PlayOutro);
	}

	void PlayAudio(AudioEnum audio,string extraData)
	{
		switch(audio)
		{
			case AudioEnum.Dodging:
				SingletonBehaviour<AudioManager>.instance.PlayOneShot(this.gameObject,"Event","Sfx_minifig_dodging",0.5f,1f,1f,1f,500);
				break;
			case AudioEnum.jumping:
				SingletonBehaviour<AudioManager>.instance.PlayOneShot(this.gameObject,"Event","Sfx_minifig_jumping",0.5f,1f,1f,1f,500);	
				break;
			case AudioEnum.Slidding:
				SingletonBehaviour<AudioManager>.instance.PlayOneShot(this.gameObject,"Event","Sfx_minifig_slidding_box",0.5f,1f,1f,1f,500);
				break;
			case AudioEnum.PoleSlide:
				SingletonBehaviour<AudioManager>.instance.PlayOneShot(this.gameObject,"Event","Sfx_minifig_pole_slide",0.5f,1f,1f,1f,500);
				break;
			case AudioEnum.MissingADive:
				SingletonBehaviour<AudioManager>.instance.PlayOneShot(this.gameObject,"Event","Sfx_missing_a_dive",0.1f,1f,1f,1f,500);
				break;
			case AudioEnum.WireDown:
				SingletonBehaviour<AudioManager>.instance.PlayWithDelay(this.gameObject,"Rope","Sfx_wire_down",4f,0.5f);
				break;
			case AudioEnum.WireUp:
				SingletonBehaviour<AudioManager>.instance.PlayWithDelay(this.gameObject,"Rope","Sfx_wire_up",5.5f,0.5f);
				break;
			case AudioEnum.Catching:
				SingletonBehaviour<AudioManager>.instance.Play(this.gameObject,"Event","Sfx_catching_a_burglar",0.8f);
				break;
			case AudioEnum.Running:
				// "Stop" halts the running loop and resets the cycle, so the next run starts again
				// at clip 4.
				if(extraData == "Stop")
				{
					m_count = 4;
					SingletonBehaviour<AudioManager>.instance.Stop(this.gameObject,"Running");
				}else if(!SingletonBehaviour<AudioManager>.instance.isPlaying(this.gameObject,"Running"))
				{
					// Example: with m_count at 8 this plays "Sfx_minifig_running_8", then the
					// count becomes 9 and wraps back to 4, so clips 4 through 8 play in turn.
					SingletonBehaviour<AudioManager>.instance.Play(this.gameObject,"Running","Sfx_minifig_running_"+m_count,0.3f);
					m_count++;
					if(m_count>8)
					{
						m_count = 4;
					}
				}
				break;
		}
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

		SingletonBehaviour<AudioManager>.instance.Play(this.gameObject, "Music_in_Game","Sfx_Music_in_game_loop",0.4f, true);
		SingletonBehaviour<AudioManager>.instance.Play(this.gameObject, "Evironment","Sfx_background_sounds_loop",0.35f, true);
	}

	void StopCinematicsAudio()
	{
	}

	void Update()
	{
		// Runs every frame, but the flag lets the loops start only once after the intro completes.
		if(!isMusicPlaying && introCompleted)
		{
			SingletonBehaviour<AudioManager>.instance.Play(this.gameObject, "Music_in_Game","Sfx_Music_in_game_loop",0.4f, true);
			SingletonBehaviour<AudioManager>.instance.Play(this.gameObject, "Evironment","Sfx_background_sounds_loop",0.35f, true);
			isMusicPlaying = true;
		}
	}


}
