using UnityEngine;

/// <summary>
/// The treasure hunt's sound: the music after the intro, the crew's cheer while a chest opens, the
/// chest, the photo and the stud rings, played through AudioManager sources on this GameObject and
/// driven by Messenger events.
/// </summary>
public class TreasureHunterAudio : MonoBehaviour
{
	public enum AudioTreasureHunter
	{
		Harms,
		OpenChest,
		Picture,
		Looping
	}

	private bool isMusicPlaying;
	private bool introCompleted;

	private void Awake()
	{
		Messenger<AudioTreasureHunter, string>.AddListener("Audio", PlayAudio);
		Messenger.AddListener("CompleteIntro", OnCompleteIntro);
		Messenger.AddListener("CompleteOutro", OnCompleteOutro);
		Messenger.AddListener("BeginOutro", PlayOutro);

		AudioManager.instance.AddAudioSource(gameObject, "Music_in_Game", false);
		AudioManager.instance.AddAudioSource(gameObject, "Character", false);
		AudioManager.instance.AddAudioSource(gameObject, "Treasure", false);
		AudioManager.instance.AddAudioSource(gameObject, "Studs", false);
	}

	private void OnDestroy()
	{
		Messenger<AudioTreasureHunter, string>.RemoveListener("Audio", PlayAudio);
		Messenger.RemoveListener("CompleteIntro", OnCompleteIntro);
		Messenger.RemoveListener("CompleteOutro", OnCompleteOutro);
		Messenger.RemoveListener("BeginOutro", PlayOutro);
	}

	private void PlayAudio(AudioTreasureHunter audio, string extraData)
	{
		switch (audio)
		{
		// "Stop" ends the crew's cheer; anything else starts it unless it is already playing.
		case AudioTreasureHunter.Harms:
			if (extraData == "Stop")
			{
				AudioManager.instance.Stop(gameObject, "Character");
			}
			else if (!AudioManager.instance.isPlaying(gameObject, "Character"))
			{
				AudioManager.instance.Play(gameObject, "Character", "Sfx_Characters_sounds_" + Random.Range(1, 6), 0.6f, true);
			}
			break;
		case AudioTreasureHunter.OpenChest:
			AudioManager.instance.PlayOneShot(gameObject, "Treasure", "Sfx_treasure_chest_open", 0.8f);
			break;
		case AudioTreasureHunter.Picture:
			AudioManager.instance.PlayOneShot(gameObject, "Treasure", "Sfx_photo_flash", 0.8f);
			break;
		case AudioTreasureHunter.Looping:
			AudioManager.instance.PlayOneShot(gameObject, "Studs", "Sfx_Ring fly-through success_" + Random.Range(1, 4), 0.8f);
			break;
		}
	}

	private void OnCompleteIntro()
	{
		introCompleted = true;
	}

	private void PlayOutro()
	{
		AudioManager.instance.StopAll();
	}

	private void OnCompleteOutro()
	{
		AudioManager.instance.Play(gameObject, "Music_in_Game", "Sfx_Music_in_game_loop", 0.6f, true);
	}

	private void Update()
	{
		// Music starts once, on the first frame after the intro completes.
		if (!isMusicPlaying && introCompleted)
		{
			AudioManager.instance.Play(gameObject, "Music_in_Game", "Sfx_Music_in_game_loop", 0.6f, true);
			isMusicPlaying = true;
		}
	}
}
