/*
 * Turns train-station game events into sounds, using a separate named AudioManager source for each
 * machine so that one machine's loop can be stopped without cutting another. Requests arrive on
 * the "Audio" Messenger channel as an AudioTrain value plus a string. For continuous effects
 * (crane, forklift, timer warning) that string works as a start/stop switch: "Stop" halts the
 * channel, and any other value starts the loop unless the channel is already playing. "MissMatch"
 * and "Match" messages are fed back into PlayAudio as Strike and Success. In-game music starts
 * from Update after "CompleteIntro", or from OnCompleteOutro, and "BeginOutro" stops all sound.
 */
using UnityEngine;

public class TrainAudio : MonoBehaviour {

	public enum AudioTrain
	{
		Truck_Coming,
		Truck_Going,
		Cow_Load,
		Cow_Unload,
		Cursor_Selection,
		Forklift_Load,
		Forklift_Unload,
		Forklift_Moving_Fast,
		Forklift_Moving_Slow,
		Crane_Load_Unload,
		Crane_Moving_Up_Down,
		Crane_Moving_Left_Right,
		Crane_Stop,
		Strike,
		Success,
		Time_Warning,
		Train_Coming,
		Train_Going,
	}
	
	/// <summary>
	/// Set once Update has started the in-game music, and never reset in this class.
	/// </summary>
	bool isMusicPlaying ;
	bool introCompleted ;

	void Awake()
	{
		// Awake adds eight listeners and OnDestroy removes the same eight, so any handler added
		// here needs a matching removal there.
		Messenger<AudioTrain, string>.AddListener("Audio",PlayAudio);
		Messenger.AddListener("CompleteIntro", OnCompleteIntro);
		Messenger.AddListener("SkipCinematic",StopCinematicsAudio);
		Messenger.AddListener("CompleteOutro",OnCompleteOutro);
		Messenger.AddListener("BeginIntro", PlayIntro);
		Messenger.AddListener("BeginOutro", PlayOutro);
		Messenger.AddListener("MissMatch", OnFail);
		Messenger.AddListener("Match", OnSuccess);

		//Audio source
		SingletonBehaviour<AudioManager>.instance.AddAudioSource(this.gameObject, "Background", false);
		SingletonBehaviour<AudioManager>.instance.AddAudioSource(this.gameObject, "Music_in_Game", false);
		SingletonBehaviour<AudioManager>.instance.AddAudioSource(this.gameObject, "Cow", false);
		SingletonBehaviour<AudioManager>.instance.AddAudioSource(this.gameObject, "Crane", false);
		SingletonBehaviour<AudioManager>.instance.AddAudioSource(this.gameObject, "Train", false);
		SingletonBehaviour<AudioManager>.instance.AddAudioSource(this.gameObject, "Forklift", false);
		SingletonBehaviour<AudioManager>.instance.AddAudioSource(this.gameObject, "Truck", false);
		SingletonBehaviour<AudioManager>.instance.AddAudioSource(this.gameObject, "UI", false);
		SingletonBehaviour<AudioManager>.instance.AddAudioSource(this.gameObject, "Warning", false);
	}

	void OnDestroy()
	{
		Messenger<AudioTrain, string>.RemoveListener("Audio", PlayAudio);
		Messenger.RemoveListener("SkipCinematic",StopCinematicsAudio);
		Messenger.RemoveListener("CompleteIntro", OnCompleteIntro);
		Messenger.RemoveListener("CompleteOutro",OnCompleteOutro);
		Messenger.RemoveListener("BeginIntro", PlayIntro);
		Messenger.RemoveListener("BeginOutro", PlayOutro);
		Messenger.RemoveListener("MissMatch", OnFail);
		Messenger.RemoveListener("Match", OnSuccess);
	}

	void PlayAudio(AudioTrain audio,string extraData)
	{
		switch(audio)
		{
			// Train clips are checked by channel and clip name before playing, so a request made
			// while that clip is reported as playing is dropped instead of layered.
			case AudioTrain.Train_Coming:
				if(!SingletonBehaviour<AudioManager>.instance.isPlaying(this.gameObject,"Train","Sfx_train_coming"))
				{
					SingletonBehaviour<AudioManager>.instance.PlayOneShot(this.gameObject,"Train","Sfx_train_coming",0.3f);
				}
				break;
			case AudioTrain.Train_Going:
				if(!SingletonBehaviour<AudioManager>.instance.isPlaying(this.gameObject,"Train","Sfx_train_going"))
				{
					SingletonBehaviour<AudioManager>.instance.PlayOneShot(this.gameObject,"Train","Sfx_train_going",0.3f);
				}
				break;
			// Cow, truck and UI sounds are not checked, so each request plays again and may
			// overlap earlier ones.
			case AudioTrain.Cow_Load:
				SingletonBehaviour<AudioManager>.instance.PlayOneShot(this.gameObject,"Cow","Sfx_cow_load",0.35f);
				break;
			case AudioTrain.Cow_Unload:
				SingletonBehaviour<AudioManager>.instance.PlayOneShot(this.gameObject,"Cow","Sfx_cow_unload",0.35f);
				break;
			case AudioTrain.Crane_Stop:
				// Plays whether or not a crane loop is running on the same channel.
				SingletonBehaviour<AudioManager>.instance.PlayOneShot(this.gameObject,"Crane","Sfx_mechanical_crane_stop_horizontally",0.4f);
				break;
			// The three crane loops share the "Crane" channel. While one loop plays, start
			// requests for the other two are ignored, and a "Stop" on any crane case halts
			// whichever loop is playing. Example: Crane_Moving_Up_Down with null starts the
			// vertical loop, a following Crane_Moving_Left_Right with null does nothing, and
			// Crane_Load_Unload with "Stop" stops the vertical loop.
			case AudioTrain.Crane_Load_Unload:
				if(extraData == "Stop")
				{
					SingletonBehaviour<AudioManager>.instance.Stop(this.gameObject, "Crane");
				}
				else if(!SingletonBehaviour<AudioManager>.instance.isPlaying(this.gameObject,"Crane"))
				{
					SingletonBehaviour<AudioManager>.instance.Play(this.gameObject,"Crane","Sfx_mechanical_crane_load_unload",0.4f, true);
				}
				break;
			case AudioTrain.Crane_Moving_Left_Right:
				if(extraData == "Stop")
				{
					SingletonBehaviour<AudioManager>.instance.Stop(this.gameObject, "Crane");
				}
				else if(!SingletonBehaviour<AudioManager>.instance.isPlaying(this.gameObject,"Crane"))
				{
					SingletonBehaviour<AudioManager>.instance.Play(this.gameObject,"Crane","Sfx_mechanical_crane_moving_horizontally_loop",0.4f, true);
				}
				break;
			case AudioTrain.Crane_Moving_Up_Down:
				if(extraData == "Stop")
				{
					SingletonBehaviour<AudioManager>.instance.Stop(this.gameObject, "Crane");
				}
				else if(!SingletonBehaviour<AudioManager>.instance.isPlaying(this.gameObject,"Crane"))
				{
					SingletonBehaviour<AudioManager>.instance.Play(this.gameObject,"Crane","Sfx_mechanical_crane_moving_vertically_loop",0.4f, true);
				}
				break;
			case AudioTrain.Cursor_Selection:
				SingletonBehaviour<AudioManager>.instance.PlayOneShot(this.gameObject,"UI","Sfx_zoom_direction_click",1f);
				break;
			// The four forklift loops share the "Forklift" channel under the same rule: the first
			// loop started blocks the others until a "Stop" arrives.
			case AudioTrain.Forklift_Load:
				if(extraData == "Stop")
				{
					SingletonBehaviour<AudioManager>.instance.Stop(this.gameObject, "Forklift");
				}
				else if(!SingletonBehaviour<AudioManager>.instance.isPlaying(this.gameObject,"Forklift"))
				{
					SingletonBehaviour<AudioManager>.instance.Play(this.gameObject,"Forklift","Sfx_forklift_loading_cargo_loop",1f, true);
				}
				break;
			case AudioTrain.Forklift_Moving_Fast:
				if(extraData == "Stop")
				{
					SingletonBehaviour<AudioManager>.instance.Stop(this.gameObject, "Forklift");
				}
				else if(!SingletonBehaviour<AudioManager>.instance.isPlaying(this.gameObject,"Forklift"))
				{
					SingletonBehaviour<AudioManager>.instance.Play(this.gameObject,"Forklift","Sfx_forklift_moving_fast_loop",1f, true);
				}
				break;
			case AudioTrain.Forklift_Moving_Slow:
				if(extraData == "Stop")
				{
					SingletonBehaviour<AudioManager>.instance.Stop(this.gameObject, "Forklift");
				}
				else if(!SingletonBehaviour<AudioManager>.instance.isPlaying(this.gameObject,"Forklift"))
				{
					// The slow and unloading loops call a longer Play overload with an extra -3f
					// argument that the fast and loading loops do not pass.
					SingletonBehaviour<AudioManager>.instance.Play(this.gameObject,"Forklift","Sfx_forklift_moving_slow_loop",1f, true,-3f);
				}
				break;
			case AudioTrain.Forklift_Unload:
				if(extraData == "Stop")
				{
					SingletonBehaviour<AudioManager>.instance.Stop(this.gameObject, "Forklift");
				}
				else if(!SingletonBehaviour<AudioManager>.instance.isPlaying(this.gameObject,"Forklift"))
				{
					SingletonBehaviour<AudioManager>.instance.Play(this.gameObject,"Forklift","Sfx_forklift_unloading_cargo_loop",1f, true,-3f);
				}
				break;
			case AudioTrain.Truck_Coming:
				SingletonBehaviour<AudioManager>.instance.PlayOneShot(this.gameObject,"Truck","Sfx_Cargo_truck_coming",0.2f);
				break;
			case AudioTrain.Truck_Going:
				SingletonBehaviour<AudioManager>.instance.PlayOneShot(this.gameObject,"Truck","Sfx_Cargo_truck_going",0.2f);
				break;
			case AudioTrain.Strike:
				SingletonBehaviour<AudioManager>.instance.PlayOneShot(this.gameObject,"UI","Sfx_neighborhood_too_expensive",1);
				break;
			case AudioTrain.Success:
				SingletonBehaviour<AudioManager>.instance.PlayOneShot(this.gameObject,"UI","Sfx_success_load_unload",0.5f,1,2);
				break;
			case AudioTrain.Time_Warning:
				// The warning loop keeps playing until a Time_Warning request carries "Stop".
				// Repeated start requests while it plays are ignored.
				if(extraData == "Stop")
				{
					SingletonBehaviour<AudioManager>.instance.Stop(this.gameObject, "Warning");
				}
				else if(!SingletonBehaviour<AudioManager>.instance.isPlaying(this.gameObject,"Warning"))
				{
					SingletonBehaviour<AudioManager>.instance.Play(this.gameObject,"Warning","Sfx_timer_warning_loop",1f,true);
				}
				break;
		}
	}

	/// <summary>
	/// Restarts the in-game music loop and, alongside it, the station background loop on their own
	/// channels.
	/// </summary>
	void OnCompleteOutro()
	{
		StopCinematicsAudio();
		SingletonBehaviour<AudioManager>.instance.Play(this.gameObject, "Music_in_Game","Music_Train_ingame_loop_2",0.4f, true);
		SingletonBehaviour<AudioManager>.instance.Play(this.gameObject, "Background","Sfx_trainstation_background_sounds_loop",0.3f, true);
	}

	void StopCinematicsAudio()
	{
	}

	void PlayIntro()
	{
	}

	void PlayOutro()
	{
		SingletonBehaviour<AudioManager>.instance.StopAll();
	}
	
	void OnCompleteIntro()
	{
		introCompleted = true;
	}


	/// <summary>
	/// Null is passed as extraData. The Strike and Success cases never read it, and null never
	/// equals "Stop".
	/// </summary>
	void OnFail()
	{
		PlayAudio(AudioTrain.Strike,null);
	}

	void OnSuccess()
	{
		PlayAudio(AudioTrain.Success,null);
	}

	void Update()
	{
		// Only the music loop starts here. The station background loop is started in
		// OnCompleteOutro.
		if(!isMusicPlaying && introCompleted)
		{
			SingletonBehaviour<AudioManager>.instance.Play(this.gameObject, "Music_in_Game","Music_Train_ingame_loop_2",0.4f, true);

			isMusicPlaying = true;
		}
	}


}
