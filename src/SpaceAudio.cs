/*
 * Plays the space level's music and event sounds in response to Messenger broadcasts. Awake
 * subscribes handlers and registers five named AudioManager channels on this object, and OnDestroy
 * removes the same subscriptions. PlayAudio switches looping sounds on or off by a "Stop" string
 * and fires collision one-shots. Music starts on the first frame after "CompleteIntro".
 * "BeginOutro" stops everything and removes every channel except the music one, which
 * "CompleteOutro" then plays.
 */
using UnityEngine;

public class SpaceAudio : MonoBehaviour {
	
	public enum AudioSpace
	{
		Thrusters = 0,
		RockOnRock = 1,
		RockOnPlastic = 2,
		RockOnAstronaut = 3,
		CharacterSound = 4,
		AirWarning = 5,
	};
	
	private bool m_update;
	private bool isMusicPlaying;
	private bool introCompleted;
	
	private void Awake()
	{
        Messenger<AudioSpace, string>.AddListener("Audio", PlayAudio);
		Messenger.AddListener("CompleteIntro", OnCompleteIntro);
		Messenger.AddListener("SkipCinematic", StopCinematicsAudio);
		Messenger.AddListener("CompleteOutro", OnCompleteOutro);
		Messenger.AddListener("BeginIntro", PlayIntro);
		Messenger.AddListener("BeginOutro", PlayOutro);
		Messenger<bool>.AddListener("CompleteLevel", OnCompleteLevel);

		AudioManager.instance.AddAudioSource(gameObject, "Music_in_Game", false);
		AudioManager.instance.AddAudioSource(gameObject, "Collisions", false);
		AudioManager.instance.AddAudioSource(gameObject, "Character", false);
		AudioManager.instance.AddAudioSource(gameObject, "Thrusters", false);
		AudioManager.instance.AddAudioSource(gameObject, "Air", false);
	}

	private void OnDestroy()
	{
        Messenger<AudioSpace, string>.RemoveListener("Audio", PlayAudio);
		Messenger.RemoveListener("SkipCinematic", StopCinematicsAudio);
		Messenger.RemoveListener("CompleteIntro", OnCompleteIntro);
		Messenger.RemoveListener("CompleteOutro", OnCompleteOutro);
		Messenger.RemoveListener("BeginIntro", PlayIntro);
		Messenger.RemoveListener("BeginOutro", PlayOutro);
		Messenger<bool>.RemoveListener("CompleteLevel", OnCompleteLevel);
	}
	
	/// <summary>
	/// In the three looping cases, an extraData of "Stop" stops the channel. Any other value, null
	/// included, starts the loop only when the channel is not already playing, so repeated start
	/// messages do not restart it.
	/// </summary>
	private void PlayAudio(AudioSpace audio, string extraData)
	{
		switch(audio)
		{		
		case AudioSpace.Thrusters:
			if(extraData == "Stop")
			{
				AudioManager.instance.Stop(gameObject, "Thrusters");
			}
			else if(!AudioManager.instance.isPlaying(gameObject, "Thrusters"))
			{
				AudioManager.instance.Play(gameObject, "Thrusters", "Sfx_Thrusters_Loop_1", 0.4f, true);
			}
			break;
		case AudioSpace.RockOnRock:
			AudioManager.instance.PlayOneShot(gameObject, "Collisions", "Sfx_Rock_On_Rock2", 0.5f);
			break;
		case AudioSpace.RockOnPlastic:
			AudioManager.instance.PlayOneShot(gameObject, "Collisions", "Sfx_Rock_On_Plastic", 0.5f);
			break;
		case AudioSpace.RockOnAstronaut:
			AudioManager.instance.PlayOneShot(gameObject, "Collisions", "Sfx_Rock_On_Astronaut", 0.5f);
			break;
		case AudioSpace.CharacterSound:
			if(extraData == "Stop")
			{
				AudioManager.instance.Stop(gameObject, "Character");
			}
			else if(!AudioManager.instance.isPlaying(gameObject, "Character"))
			{
				// The int overload of Random.Range excludes the upper bound, so one of clips 1 to
				// 5 is chosen each time the loop starts.
				AudioManager.instance.Play(gameObject, "Character", "Sfx_Characters_sounds_" + Random.Range(1, 6), 0.6f, true);
			}
			break;	
		case AudioSpace.AirWarning:
			if(extraData == "Stop")
			{
				AudioManager.instance.Stop(gameObject, "Air");
			}
			else if(!AudioManager.instance.isPlaying(gameObject, "Air", "Sfx_air_almost_out_loop"))
			{
				AudioManager.instance.Play(gameObject, "Air", "Sfx_air_almost_out_loop", 0.8f, true);
			}
			break;
		}
	}
	
	private void OnCompleteOutro()
	{
		StopCinematicsAudio();
		AudioManager.instance.Play(gameObject, "Music_in_Game", "Lego_Space_Ingame_Music_Version2_loop2", 1.0f, true);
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
		// Music_in_Game is not removed; it is the channel OnCompleteOutro plays on afterwards.
		AudioManager.instance.Remove(gameObject, "Collisions");
		AudioManager.instance.Remove(gameObject, "Character");
		AudioManager.instance.Remove(gameObject, "Thrusters");
		AudioManager.instance.Remove(gameObject, "Air");
	}
	
	/// <summary>
	/// Clears m_update when the level ends, whatever the value of success.
	/// </summary>
	private void OnCompleteLevel(bool success)
	{
		m_update = false;
	}
	
	private void OnCompleteIntro()
	{
		m_update = true;
		introCompleted = true;
	}
	
	private void Update()
	{
		// Runs on the first frame after "CompleteIntro" only; isMusicPlaying stops it from
		// repeating.
		if(!isMusicPlaying && introCompleted)
		{
			AudioManager.instance.Play(gameObject, "Music_in_Game", "Lego_Space_Ingame_Music_Version2_loop2", 1.0f, true);
			isMusicPlaying = true;
		}
	}
}
