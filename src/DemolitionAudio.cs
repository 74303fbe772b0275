/*
 * Plays the sounds of a demolition level in response to Messenger events: collision hits, movement
 * loops on the shared Engine_Move source, an idle engine loop and background music. Awake
 * registers every handler and the named audio sources on this object, and OnDestroy removes each
 * of the same handlers. Completing the intro starts the idle loop and sets introCompleted, which
 * lets Update start the music once. Beginning the outro stops all audio, and completing it starts
 * the music again.
 */
using UnityEngine;

public class DemolitionAudio : MonoBehaviour
{
	/// <summary>
	/// Values arrive through the Audio message. PlayAudio maps each one to a clip or, for
	/// StopEngine, to a volume change.
	/// </summary>
	public enum AudioDemolition
	{
		MoveForward,
		MoveBackward,
		StopEngine,
		Rotate,
		Swing,
		HitBig,
		HitSmall
	}

	/// <summary>
	/// Set by Update after it starts the music, so Update starts it only once.
	/// </summary>
	private bool isMusicPlaying;
    private bool introCompleted;

	private void Awake()
	{
		Messenger<AudioDemolition>.AddListener("Audio", PlayAudio);
		Messenger<float>.AddListener("RotationVolume", SetRotationVolume);
		Messenger.AddListener("CompleteIntro", OnCompleteIntro);
		Messenger.AddListener("SkipCinematic", StopCinematicsAudio);
		Messenger.AddListener("CompleteOutro", OnCompleteOutro);

		Messenger.AddListener("BeginIntro", PlayIntro);
		Messenger.AddListener("BeginOutro", PlayOutro);

		Messenger<Collectable>.AddListener("OnAutoCollect", OnAutoCollectStud);

		// Every later Play, PlayOneShot and Volume call in this class refers to one of these
		// source names on this object.
		SingletonBehaviour<AudioManager>.instance.AddAudioSource(gameObject, "Music_in_Game");
		SingletonBehaviour<AudioManager>.instance.AddAudioSource(gameObject, "Hit");
        SingletonBehaviour<AudioManager>.instance.AddAudioSource(gameObject, "Engine_Still");
		SingletonBehaviour<AudioManager>.instance.AddAudioSource(gameObject, "Engine_Move");
		SingletonBehaviour<AudioManager>.instance.AddAudioSource(gameObject, "Cinematics");
	}

	private void OnDestroy()
	{
		Messenger<Collectable>.RemoveListener("OnAutoCollect", OnAutoCollectStud);
		Messenger<float>.RemoveListener("RotationVolume", SetRotationVolume);
		Messenger<AudioDemolition>.RemoveListener("Audio", PlayAudio);
		Messenger.RemoveListener("SkipCinematic", StopCinematicsAudio);
		Messenger.RemoveListener("CompleteIntro", OnCompleteIntro);
		Messenger.RemoveListener("CompleteOutro", OnCompleteOutro);

		Messenger.RemoveListener("BeginIntro", PlayIntro);
		Messenger.RemoveListener("BeginOutro", PlayOutro);
	}

	/// <summary>
	/// Turns an auto-collected stud into a UI sound. DONT_REQUIRE_LISTENER lets the broadcast go
	/// out even when nothing listens for UI_Audio.
	/// </summary>
	private void OnAutoCollectStud(Collectable collectable)
	{
		Messenger<UIAudio.Audio>.Broadcast("UI_Audio", UIAudio.Audio.StudCollected, MessengerMode.DONT_REQUIRE_LISTENER);
	}

	/// <summary>
	/// rot is clamped to 0..1 before use: 1.4 gives full volume 1, and -0.2 gives silence.
	/// </summary>
	private void SetRotationVolume(float rot)
	{
		SingletonBehaviour<AudioManager>.instance.Volume(gameObject, "Engine_Move", Mathf.Clamp01(rot));
	}

	/// <summary>
	/// Hits are one-shots on the Hit source. The movement states all play looping clips on
	/// Engine_Move, so they share the volume that SetRotationVolume and StopEngine set.
	/// </summary>
	private void PlayAudio(AudioDemolition state)
	{
		switch (state)
		{           
			case AudioDemolition.HitBig:
				SingletonBehaviour<AudioManager>.instance.PlayOneShot(gameObject, "Hit", "Sfx_hit_hard", 0.7f, 1f, 1f, 1f, 500f, 128, AudioRolloffMode.Logarithmic, false);
				break;
			case AudioDemolition.HitSmall:
				SingletonBehaviour<AudioManager>.instance.PlayOneShot(gameObject, "Hit", "Sfx_hit_medium", 0.7f, 1f, 1f, 1f, 500f, 128, AudioRolloffMode.Logarithmic, false);
				break;
			case AudioDemolition.MoveForward:
                SingletonBehaviour<AudioManager>.instance.Play(gameObject, "Engine_Move", "Sfx_wrecking_ball_forward", 0.6f, true, 1f, false, 1f, 500f, 128, AudioRolloffMode.Logarithmic, false);
				break;
			case AudioDemolition.MoveBackward:
                SingletonBehaviour<AudioManager>.instance.Play(gameObject, "Engine_Move", "Sfx_wrecking_ball_rewind", 0.6f, true, 1f, false, 1f, 500f, 128, AudioRolloffMode.Logarithmic, false);
				break;
			case AudioDemolition.Swing:
                SingletonBehaviour<AudioManager>.instance.Play(gameObject, "Engine_Move", "Sfx_swing_for_hit", 0.6f, true, 1f, false, 1f, 500f, 128, AudioRolloffMode.Logarithmic, false);
				break;
            case AudioDemolition.Rotate:
                // Rotate passes 0 where the other loops pass 0.6, and its level then comes from
                // RotationVolume messages.
                SingletonBehaviour<AudioManager>.instance.Play(gameObject, "Engine_Move", "Sfx_vehicle_rotating_loop", 0f, true, 1f, false, 1f, 500f, 128, AudioRolloffMode.Logarithmic, false);
                break;
			case AudioDemolition.StopEngine:
				// StopEngine only sets the volume to 0 and does not stop the clip on Engine_Move,
				// so a later Play or RotationVolume message can bring it back.
				SingletonBehaviour<AudioManager>.instance.Volume(gameObject, "Engine_Move", 0f);
				break;
		}
	}

	/// <summary>
	/// Restarts the looping music after the outro, which PlayOutro silenced with StopAll.
	/// </summary>
	private void OnCompleteOutro()
	{
		StopCinematicsAudio();

        SingletonBehaviour<AudioManager>.instance.Play(gameObject, "Music_in_Game", "Sfx_Music_in_game_loop", 0.6f, true, 1f, false, 1f, 500f, 128, AudioRolloffMode.Logarithmic, false);
	}

	private void StopCinematicsAudio()
	{
	}

	private void PlayIntro()
	{
	}

	/// <summary>
	/// Stops every sound, including music and engine loops, as the outro begins.
	/// </summary>
	private void PlayOutro()
	{
		SingletonBehaviour<AudioManager>.instance.StopAll();
	}


	private void OnCompleteIntro()
	{
        SingletonBehaviour<AudioManager>.instance.Play(gameObject, "Engine_Still", "Sfx_wrecking_ball_engine_loop", 0.6f, true, 1f, false, 1f, 500f, 128, AudioRolloffMode.Logarithmic, false);
        introCompleted = true;
    }

    /// <summary>
    /// Waits for introCompleted, then starts the music on the first such frame. isMusicPlaying
    /// keeps it from restarting on each frame.
    /// </summary>
    private void Update()
    {
        if (!isMusicPlaying && introCompleted)
        {
            SingletonBehaviour<AudioManager>.instance.Play(gameObject, "Music_in_Game", "Sfx_Music_in_game_loop", 0.6f, true, 1f, false, 1f, 500f, 128, AudioRolloffMode.Logarithmic, false);
            isMusicPlaying = true;
        }
    }
}
