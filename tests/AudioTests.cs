/*
 * Exercises AudioManager through its single instance by broadcasting game events through Messenger
 * and advancing the game with Host. Each check asks which clip a named channel on an object plays,
 * or reads that channel's AudioSource. The tests for the level audio components start their loops
 * with an intro event and end each run with silence at BeginOutro and new loops at CompleteOutro.
 * The later tests call the manager directly to pin down how channels are created, the settings
 * Play and PlayOneShot leave, delayed plays, StopAll, calls on gone or null objects, and pause and
 * mute.
 */
using System;
using UnityEngine;
using Xunit;

public class AudioTests : GameTest
{
	private static AudioManager Audio { get { return AudioManager.instance; } }

	/// <summary>
	/// True only when that channel on that object plays exactly that clip; the two-argument
	/// isPlaying used elsewhere asks whether the channel plays anything at all.
	/// </summary>
	private static bool Playing(GameObject go, string channel, string clip) { return Audio.isPlaying(go, channel, clip); }

	/// <summary>The channel's source: asking for a channel again gives the one already there.</summary>
	private static AudioSource Source(GameObject go, string channel) { return Audio.AddAudioSource(go, channel); }

	/// <summary>
	/// Checks every AudioSource component on each object, not only named channels, so any source
	/// still sounding fails it; an object with no sources counts as silent, since TrueForAll is
	/// true on an empty array.
	/// </summary>
	private static bool Silent(params GameObject[] objects)
	{
		return Array.TrueForAll(objects, go => Array.TrueForAll(go.GetComponents<AudioSource>(), s => !s.isPlaying));
	}

	private static GameObject Tagged(string name, string tag)
	{
		GameObject go = new GameObject(name);
		go.tag = tag;
		return go;
	}

	private static GameObject With<T>(string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.AddComponent<T>();
		return go;
	}

	[Fact]
	public void AirplaneAudioFliesWithTheRunner()
	{
		GameObject plane = Tagged("Plane", "Player");
		Runner runner = plane.AddComponent<Runner>();
		Movement movement = plane.AddComponent<Movement>();
		movement.maxSpeed = 150f;
		GameObject go = With<AirplaneAudio>("Audio");
		Host.Frame();
		// Before the intro event the component exists but nothing may sound yet.
		Assert.True(Silent(go));

		Messenger.Broadcast("CompleteIntro");
		Host.Frame();
		Assert.True(Playing(go, "Music_in_Game", "Sfx_Music_in_game_loop"));
		Assert.True(Playing(go, "Engine", "Sfx_Heliplane engine_loop"));
		Assert.Equal(0f, Source(go, "Turn").volume);
		// Setting the runner's offset to -3 is what raises the Turn channel from 0 to 0.6 within
		// ten frames.
		runner.offset = -3f;
		Host.RunFrames(10);
		Assert.Equal(0.6f, Source(go, "Turn").volume);
		// The engine pitch lies above 1 while maxSpeed is 150 and below 1 fifty frames after
		// maxSpeed drops to 0; the ranges fix only which side of 1 it lands on.
		Assert.InRange(Source(go, "Engine").pitch, 1.01f, 1.4f);
		movement.maxSpeed = 0f;
		Host.RunFrames(50);
		Assert.InRange(Source(go, "Engine").pitch, 0.85f, 0.99f);

		// The string argument goes into the clip name: "3" selects the third ring clip.
		Messenger<AirplaneAudio.AudioEnum, string>.Broadcast("Audio", AirplaneAudio.AudioEnum.RingFlyThrough, "3");
		Assert.True(Playing(go, "Event", "Sfx_Ring fly-through success_3"));
		// The cargo drop sound is delayed: it is not playing at once but is playing 0.6 seconds
		// later.
		Messenger<AirplaneAudio.AudioEnum, string>.Broadcast("Audio", AirplaneAudio.AudioEnum.HoldCargo, null);
		Assert.False(Playing(go, "Event", "Sfx_cargo_drop"));
		Host.RunSeconds(0.6f);
		Assert.True(Playing(go, "Event", "Sfx_cargo_drop"));

		Messenger.Broadcast("BeginOutro");
		Host.Frame();
		Assert.True(Silent(go));
		// The music restarts inside the CompleteOutro call itself, with no frame run in between.
		Messenger.Broadcast("CompleteOutro");
		Assert.True(Playing(go, "Music_in_Game", "Sfx_Music_in_game_loop"));
	}

	[Fact]
	public void ArcticAndSwampEnginesFollowTheVehiclesSpeed()
	{
		GameObject vehicle = Tagged("Vehicle", "Player");
		Rigidbody body = vehicle.AddComponent<Rigidbody>();
		PhysicsBoat boat = vehicle.AddComponent<PhysicsBoat>();
		SnowStorm storm = new GameObject("Storm").AddComponent<SnowStorm>();
		GameObject arctic = With<ArcticAudio>("Arctic");
		GameObject swamp = With<SwampPoliceAudio>("Swamp");
		body.velocity = new Vector3(0f, 0f, 7.5f);

		Messenger.Broadcast("CompleteIntro");
		Host.Frame();
		Assert.True(Playing(arctic, "Music_in_Game", "Sfx_Music_Artic_ski_doo_action_loop"));
		Assert.True(Playing(arctic, "Engine", "Sfx_engine_ski_doo_loop_1"));
		Assert.True(Playing(arctic, "SnowStorm", "Sfx_storm_loop"));
		Assert.True(Playing(swamp, "Music_Ambiant_in_Game", "Sfx_swamp_ambiant_sounds_loop"));
		Assert.True(Playing(swamp, "Engine", "Sfx_Player_engine_3"));
		Assert.True(Playing(swamp, "Water", "Sfx_Player_turning_loop"));

		// Below 10 the swamp's idle loop takes over; the pitches head for 7.5 / 15 = 0.5.
		Host.RunFrames(30);
		// After 30 frames at speed 7.5 the arctic pitch is still above 0.5 and the swamp pitch
		// below it.
		Assert.InRange(Source(arctic, "Engine").pitch, 0.51f, 0.99f);
		Assert.InRange(Source(swamp, "Engine").pitch, 0.01f, 0.49f);
		Assert.True(Source(swamp, "Engine").volume < Source(swamp, "EngineStill").volume);
		// At 12 the swamp's moving loop becomes louder than its idle loop within 40 frames.
		body.velocity = new Vector3(0f, 0f, 12f);
		Host.RunFrames(40);
		Assert.True(Source(swamp, "Engine").volume > Source(swamp, "EngineStill").volume);
		// The jump reaches the components both as the Jump broadcast and as the boat's Jump flag;
		// ten frames later both engines pitch above 1.2.
		Messenger<bool>.Broadcast("Jump", true);
		boat.Jump = true;
		Host.RunFrames(10);
		Assert.True(Source(arctic, "Engine").pitch > 1.2f);
		Assert.True(Source(swamp, "Engine").pitch > 1.2f);

		// Storm progress 0.8 becomes the storm channel's volume and starts the alarm, and at 0.5
		// the alarm stops, so the alarm's threshold lies above 0.5 and at or below 0.8.
		storm.Progress = 0.8f;
		Host.Frame();
		Assert.Equal(0.8f, Source(arctic, "SnowStorm").volume);
		Assert.True(Playing(arctic, "Warning", "Sfx_alarm_warning_loop_1"));
		storm.Progress = 0.5f;
		Host.Frame();
		Assert.False(Audio.isPlaying(arctic, "Warning"));
		// The Hit event's string names the surface, "Mud" picking the mud loop, and "Stop" ends
		// the Hit channel.
		Messenger<SwampPoliceAudio.AudioSwampPolice, string>.Broadcast("Audio", SwampPoliceAudio.AudioSwampPolice.Hit, "Mud");
		Assert.True(Playing(swamp, "Hit", "Sfx_Hitting_mud_loop"));
		Messenger<SwampPoliceAudio.AudioSwampPolice, string>.Broadcast("Audio", SwampPoliceAudio.AudioSwampPolice.Hit, "Stop");
		Assert.False(Audio.isPlaying(swamp, "Hit"));

		Messenger.Broadcast("BeginOutro");
		Assert.True(Silent(arctic, swamp));
		// Once the outro has begun, a RampJump no longer starts the SkiDoo channel.
		Messenger<bool>.Broadcast("RampJump", true);
		Assert.False(Audio.isPlaying(arctic, "SkiDoo"));
		Messenger.Broadcast("CompleteOutro");
		Assert.True(Playing(arctic, "Music_in_Game", "Sfx_Music_Artic_ski_doo_action_loop"));
		// In the outro the swamp's music plays on Music_in_Game, not on the ambient channel it
		// used during play.
		Assert.True(Playing(swamp, "Music_in_Game", "Sfx_Swamp_ingame_loop"));
		Messenger<SwampPoliceAudio.AudioSwampPolice, string>.Broadcast("Audio", SwampPoliceAudio.AudioSwampPolice.Engine, null);
		Assert.False(Audio.isPlaying(swamp, "Engine"));
	}

	[Fact]
	public void ChaseAndEmergencyEnginesStartOnTheDriveIntro()
	{
		GameObject car = Tagged("Car", "Player");
		car.AddComponent<CaptureBehaviour>();
		Rigidbody body = car.AddComponent<Rigidbody>();
		PhysicsVehicleSkidmarks skidmarks = car.AddComponent<PhysicsVehicleSkidmarks>();
		GameObject bot = With<Follows.TrackBot>("Bot");
		GameTimer timer = new GameObject("Timer").AddComponent<GameTimer>();
		// With sixty seconds left the timer warning stays off; it starts only in the frame after
		// remaining is set to 10.
		timer.remaining = 60f;
		GameObject police = With<PoliceChaseAudio>("Police");
		GameObject emergency = With<EmergencyCallAudio>("Emergency");
		body.velocity = new Vector3(6f, 0f, 0f);

		Messenger.Broadcast("BeginDriveIntro");
		Host.Frame();
		Assert.True(Playing(police, "Sirene", "Sfx_sirene_loop_2"));
		// The bot's engine loop is a channel on the bot's own object.
		Assert.True(Playing(bot, "AI", "Sfx_other_vehicle's_engine_loop"));
		Assert.True(Playing(emergency, "EngineLow", "Sfx_player's _vehicle_engine_low_rpm_loop"));
		Assert.True(Playing(emergency, "Music_in_Game", "Sfx_Music_in_game_loop"));
		Assert.Equal(0.6f, Source(emergency, "EngineLow").pitch, 3);
		Assert.Equal(0.4f, Source(emergency, "EngineHigh").pitch, 3);
		Assert.InRange(Source(police, "EngineLow").pitch, 0.6f, 0.61f);
		// A skid intensity of 0.05 becomes a Skidmark volume of 0.5 on both components after one
		// frame.
		skidmarks.Intensity = 0.05f;
		Host.Frame();
		Assert.Equal(0.5f, Source(police, "Skidmark").volume, 3);
		Assert.Equal(0.5f, Source(emergency, "Skidmark").volume, 3);
		body.velocity = new Vector3(30f, 0f, 0f);
		Host.RunSeconds(1f);
		// At speed 30 the test only requires a pitch that is not negative.
		Assert.True(Source(emergency, "EngineLow").pitch >= 0f);
		Assert.False(Audio.isPlaying(police, "TimerWarnning"));
		timer.remaining = 10f;
		Host.Frame();
		Assert.True(Playing(police, "TimerWarnning", "Sfx_timer_warning_loop"));

		// One HittingSidewalk broadcast reaches both components, each playing the clip on its own
		// channel, PoliceCar or Truck.
		Messenger<AudioPoliceEmergnecy, string>.Broadcast("Audio", AudioPoliceEmergnecy.HittingSidewalk, null);
		Assert.True(Playing(police, "PoliceCar", "Sfx_Hitting_sidewalk"));
		Assert.True(Playing(emergency, "Truck", "Sfx_Hitting_sidewalk"));
		Messenger.Broadcast("Boost");
		Assert.True(Playing(emergency, "Truck", "Sfx_stud_boost"));

		// Finishing the level stops the timer warning inside the same call.
		Messenger<bool>.Broadcast("CompleteLevel", true);
		Assert.False(Audio.isPlaying(police, "TimerWarnning"));
		Messenger.Broadcast("BeginOutro");
		Host.Frame();
		Assert.True(Silent(police, emergency, bot));
		Messenger.Broadcast("CompleteOutro");
		Assert.True(Playing(emergency, "Music_in_Game", "Sfx_Music_in_game_loop"));
		// At CompleteOutro only the emergency component starts music again; the police component
		// stays quiet.
		Assert.False(Audio.isPlaying(police, "Music_in_Game"));
	}

	[Fact]
	public void RaceEnginesStartOnTheCountdownAndFollowTheirSpeed()
	{
		GameObject player = Tagged("Player", "Player");
		DragRaceBikeController bike = player.AddComponent<DragRaceBikeController>();
		Racer racer = player.AddComponent<Racer>();
		bike.MaxSpeed = racer.maxSpeed = 100f;
		GameObject enemy = Tagged("Enemy", "Enemy");
		enemy.AddComponent<DragRaceBikeController>().MaxSpeed = 100f;
		enemy.AddComponent<RacerBot>();
		GameObject drag = With<DragRaceAudio>("DragRace");
		GameObject race = With<RacerAudio>("Race");

		Messenger.Broadcast("CompleteIntro");
		Host.Frame();
		Assert.True(Playing(drag, "EnfgineAtStart", "Sfx_start_1"));
		// Loops that belong to a bike, EngineStill and later Engine and Boost, are channels on the
		// player object, while the start and race loops stay on the audio objects.
		Assert.True(Playing(player, "EngineStill", "Sfx_engine_still_loop_1"));
		Assert.True(Playing(race, "EngineLow", "Sfx_player's_motor_start_loop"));
		Assert.True(Playing(race, "Music_in_Game", "Sfx_Music_in_game_loop"));
		Assert.False(Audio.isPlaying(player, "Engine"));

		// CompleteCountdown starts the engines that move and swaps the race's EngineLow clip from
		// the start loop to the race engine, all within the call.
		Messenger.Broadcast("CompleteCountdown");
		Assert.True(Playing(enemy, "Engine", "Sfx_engine_loop"));
		Assert.True(Playing(race, "EngineLow", "Sfx_RaceCarEngine"));
		Assert.True(Playing(enemy, "AIEngine", "Sfx_opponent_vehicle_engine_loop"));
		// At 50, half the maximum of 100, the player engine pitch stays below 1 after 20 frames,
		// and a skid of 0.02 gives the race Skidmark channel a volume of 0.4.
		bike.Speed = racer.speed = 50f;
		racer.skid = 0.02f;
		Host.RunFrames(20);
		Assert.InRange(Source(player, "Engine").pitch, 0.1f, 0.99f);
		Assert.True(Source(player, "Engine").volume > 0.5f);
		Assert.True(Source(player, "EngineStill").volume < 0.7f);
		Assert.InRange(Source(race, "EngineHigh").pitch, 1.1f, 1.99f);
		Assert.Equal(0.4f, Source(race, "Skidmark").volume, 3);

		Messenger<DragRaceAudio.AudioDragRace, string>.Broadcast("Audio", DragRaceAudio.AudioDragRace.Boost, "Player");
		Assert.True(Playing(player, "Boost", "Sfx_boost"));
		// With null instead of "Player", the enemy's Boost channel stays silent.
		Messenger<DragRaceAudio.AudioDragRace, string>.Broadcast("Audio", DragRaceAudio.AudioDragRace.Boost, null);
		Assert.False(Audio.isPlaying(enemy, "Boost"));
		// A hard skid replaces the ordinary one: PlayerCrashed starts and Skidmark stops.
		Messenger<RacerAudio.Audio, string>.Broadcast("Audio", RacerAudio.Audio.PlayerSkidmark, null);
		Assert.True(Playing(race, "PlayerCrashed", "Sfx_Player_HardSkid"));
		Assert.False(Audio.isPlaying(race, "Skidmark"));
		Messenger<RacerAudio.Audio, string>.Broadcast("Audio", RacerAudio.Audio.OpponentSkidmark, null);
		Assert.True(Playing(enemy, "AICrashed", "Sfx_Opponent_HardSkid"));

		Messenger.Broadcast("BeginOutro");
		Assert.True(Silent(player, enemy, drag, race));
		Messenger.Broadcast("CompleteOutro");
		Assert.True(Playing(drag, "Background", "Sfx_crowd_loop"));
		Assert.True(Playing(race, "Music_in_Game", "Sfx_Music_in_game_loop"));
		Host.Frame();
		// One frame after the outro the player holds no AudioSource at all, so its channels were
		// removed and not only stopped.
		Assert.Empty(player.GetComponents<AudioSource>());
	}

	[Fact]
	public void SpaceRaidAndTrainLoopsStartAndStopOnTheirEvents()
	{
		GameObject space = With<SpaceAudio>("Space");
		GameObject raid = With<ThiefRaidAudio>("Raid");
		GameObject train = With<TrainAudio>("Train");
		Messenger.Broadcast("CompleteIntro");
		Host.Frame();
		Assert.True(Playing(space, "Music_in_Game", "Lego_Space_Ingame_Music_Version2_loop2"));
		Assert.True(Playing(raid, "Evironment", "Sfx_background_sounds_loop"));
		Assert.True(Playing(train, "Music_in_Game", "Music_Train_ingame_loop_2"));
		// The train's Background loop belongs to the outro and does not play during play.
		Assert.False(Audio.isPlaying(train, "Background"));

		Messenger<SpaceAudio.AudioSpace, string>.Broadcast("Audio", SpaceAudio.AudioSpace.Thrusters, null);
		Assert.True(Playing(space, "Thrusters", "Sfx_Thrusters_Loop_1"));
		Messenger<SpaceAudio.AudioSpace, string>.Broadcast("Audio", SpaceAudio.AudioSpace.Thrusters, "Stop");
		Assert.False(Audio.isPlaying(space, "Thrusters"));
		Messenger<TrainAudio.AudioTrain, string>.Broadcast("Audio", TrainAudio.AudioTrain.Forklift_Moving_Fast, null);
		// A slow request after a fast one leaves the fast forklift loop playing.
		Messenger<TrainAudio.AudioTrain, string>.Broadcast("Audio", TrainAudio.AudioTrain.Forklift_Moving_Slow, null);
		Assert.True(Playing(train, "Forklift", "Sfx_forklift_moving_fast_loop"));
		// "Stop" on the load event ends the Forklift channel that the moving events use.
		Messenger<TrainAudio.AudioTrain, string>.Broadcast("Audio", TrainAudio.AudioTrain.Forklift_Load, "Stop");
		Assert.False(Audio.isPlaying(train, "Forklift"));
		Messenger.Broadcast("MissMatch");
		Assert.True(Playing(train, "UI", "Sfx_neighborhood_too_expensive"));

		// Each running clip plays to its end before the next one, 4 to 8; "Stop" starts again at 4.
		Messenger<ThiefRaidAudio.AudioEnum, string>.Broadcast("Audio", ThiefRaidAudio.AudioEnum.Running, "Stop");
		Messenger<ThiefRaidAudio.AudioEnum, string>.Broadcast("Audio", ThiefRaidAudio.AudioEnum.Running, null);
		Messenger<ThiefRaidAudio.AudioEnum, string>.Broadcast("Audio", ThiefRaidAudio.AudioEnum.Running, null);
		Assert.True(Playing(raid, "Running", "Sfx_minifig_running_4"));
		// Stopping the source by hand makes the next Running call move on from clip 4 to clip 5.
		Source(raid, "Running").Stop();
		Messenger<ThiefRaidAudio.AudioEnum, string>.Broadcast("Audio", ThiefRaidAudio.AudioEnum.Running, null);
		Assert.True(Playing(raid, "Running", "Sfx_minifig_running_5"));

		Messenger.Broadcast("BeginOutro");
		Assert.True(Silent(space, raid, train));
		// Once the outro has begun, Thrusters events are ignored.
		Messenger<SpaceAudio.AudioSpace, string>.Broadcast("Audio", SpaceAudio.AudioSpace.Thrusters, null);
		Assert.False(Audio.isPlaying(space, "Thrusters"));
		Messenger.Broadcast("CompleteOutro");
		Assert.True(Playing(space, "Music_in_Game", "Lego_Space_Ingame_Music_Version2_loop2"));
		Assert.True(Playing(raid, "Music_in_Game", "Sfx_Music_in_game_loop"));
		Assert.True(Playing(train, "Background", "Sfx_trainstation_background_sounds_loop"));
	}

	[Fact]
	public void FireEventsSoundOnlyBetweenTheIntroAndTheNextOne()
	{
		GameObject go = With<FireFighterAudio>("Audio");
		FireAudio fire = new GameObject("Fire").AddComponent<FireAudio>();
		fire.audio = FireFighterAudio.Audio.FireBurning;
		// Before CompleteIntro the fire event is dropped and nothing burns.
		Messenger<FireAudio>.Broadcast("Audio", fire);
		Assert.False(Audio.isPlaying(fire.gameObject, "Burning"));

		Messenger.Broadcast("CompleteIntro");
		Host.Frame();
		Assert.True(Playing(go, "Environment", "Sfx_Background_sounds_loop_1"));
		Assert.True(Playing(go, "Hose", "Sfx_Water_hose_loop"));
		Messenger<FireAudio>.Broadcast("Audio", fire);
		// The burning loop plays on the fire's own object, while the warning plays on the
		// component's object.
		Assert.True(Playing(fire.gameObject, "Burning", "Sfx_Fire_burning_loop"));
		fire.audio = FireFighterAudio.Audio.HeartWarning;
		Messenger<FireAudio>.Broadcast("Audio", fire);
		Assert.True(Playing(go, "Warning", "Sfx_heat_warning"));
		// Setting data to "Stop" turns the same event into a stop for its channel.
		fire.data = "Stop";
		Messenger<FireAudio>.Broadcast("Audio", fire);
		Assert.False(Audio.isPlaying(go, "Warning"));

		Messenger.Broadcast("BeginOutro");
		Assert.True(Silent(go, fire.gameObject));
		Messenger.Broadcast("CompleteOutro");
		// CompleteOutro switches the environment loop from the first clip to the second.
		Assert.True(Playing(go, "Environment", "Sfx_Background_sounds_loop_2"));
		Messenger.Broadcast("BeginIntro");
		Assert.True(Silent(go));
		fire.audio = FireFighterAudio.Audio.FireBurning;
		Messenger<FireAudio>.Broadcast("Audio", fire);
		// After BeginIntro a burning event is ignored again until the next CompleteIntro.
		Assert.False(Audio.isPlaying(fire.gameObject, "Burning"));
	}

	[Fact]
	public void DemolitionAudioMovesTheWreckingBall()
	{
		GameObject go = With<DemolitionAudio>("Audio");
		// -1 is the starting value the listener has to overwrite, so the check below passes only
		// if a UI_Audio message arrives.
		UIAudio.Audio heard = (UIAudio.Audio)(-1);
		Callback<UIAudio.Audio> onUI = audio => heard = audio;
		Messenger<UIAudio.Audio>.AddListener("UI_Audio", onUI);

		Messenger.Broadcast("CompleteIntro");
		// The engine loop starts inside the CompleteIntro call, while the music needs one frame.
		Assert.True(Playing(go, "Engine_Still", "Sfx_wrecking_ball_engine_loop"));
		Host.Frame();
		Assert.True(Playing(go, "Music_in_Game", "Sfx_Music_in_game_loop"));
		Messenger<DemolitionAudio.AudioDemolition>.Broadcast("Audio", DemolitionAudio.AudioDemolition.Rotate);
		Assert.True(Playing(go, "Engine_Move", "Sfx_vehicle_rotating_loop"));
		Assert.Equal(0f, Source(go, "Engine_Move").volume);
		// Rotate starts the move loop at volume 0; a RotationVolume of 1.4 comes out as 1, and
		// StopEngine sets the volume back to 0.
		Messenger<float>.Broadcast("RotationVolume", 1.4f);
		Assert.Equal(1f, Source(go, "Engine_Move").volume);
		Messenger<DemolitionAudio.AudioDemolition>.Broadcast("Audio", DemolitionAudio.AudioDemolition.StopEngine);
		Assert.Equal(0f, Source(go, "Engine_Move").volume);
		Messenger<DemolitionAudio.AudioDemolition>.Broadcast("Audio", DemolitionAudio.AudioDemolition.HitBig);
		Assert.True(Playing(go, "Hit", "Sfx_hit_hard"));
		Messenger<Collectable>.Broadcast("OnAutoCollect", new GameObject("Stud").AddComponent<Collectable>());
		// The listener is removed before the check, so it does not outlive the test.
		Messenger<UIAudio.Audio>.RemoveListener("UI_Audio", onUI);
		Assert.Equal(UIAudio.Audio.StudCollected, heard);

		Messenger.Broadcast("BeginOutro");
		Host.Frame();
		Assert.True(Silent(go));
		Messenger.Broadcast("CompleteOutro");
		Assert.True(Playing(go, "Music_in_Game", "Sfx_Music_in_game_loop"));
	}

	[Fact]
	public void AudioLoopPlaysItsClipWithItsInspectorSettings()
	{
		GameObject go = null;
		// The loop is built inside LoadScene's callback, so it starts as the Level scene loads.
		LoadScene("Level", () =>
		{
			AudioLoop loop = new GameObject("Crowd").AddComponent<AudioLoop>();
			loop.sourceName = "Crowd";
			loop.clipName = "Sfx_crowd_loop";
			loop.volume = 0.3f;
			loop.pitch = 1.2f;
			loop.maxDistance = 50;
			go = loop.gameObject;
		});
		AudioSource source = Source(go, "Crowd");
		Assert.True(Playing(go, "Crowd", "Sfx_crowd_loop"));
		// Besides the four values set above, the loop flag is on, minDistance is 1, priority is
		// 128 and rolloff is Linear.
		Assert.Equal(new object[] { 0.3f, true, 1.2f, 1f, 50f, 128, AudioRolloffMode.Linear },
			new object[] { source.volume, source.loop, source.pitch, source.minDistance, source.maxDistance, source.priority, source.rolloffMode });
	}

	[Fact]
	public void GenericCarAudioSwapsIdleAndMovingLoopsBySpeed()
	{
		GameObject car = new GameObject("Car");
		Movement movement = car.AddComponent<Movement>();
		car.AddComponent<GenericCarAudio>();
		GameObject truck = new GameObject("Truck");
		// A maxSpeed of 1 gives the truck its moving loop from the first frame.
		truck.AddComponent<Movement>().maxSpeed = 1f;
		truck.AddComponent<GenericCarAudio>().type = GenericCarAudio.VehicleType.Truck;
		Host.Frame();
		Assert.True(Playing(car, "Engine", "Sfx_Other_vehicle's_engine_car_still_loop"));
		Assert.True(Playing(truck, "Engine", "Sfx_Other_vehicle's_engine_truck_moving_loop"));
		// 0.6 selects the moving loop and 0.5 brings back the still loop, so the switch lies above
		// 0.5 and at or below 0.6.
		movement.maxSpeed = 0.6f;
		Host.Frame();
		Assert.True(Playing(car, "Engine", "Sfx_Other_vehicle's_engine_car_moving_loop"));
		movement.maxSpeed = 0.5f;
		Host.Frame();
		Assert.True(Playing(car, "Engine", "Sfx_Other_vehicle's_engine_car_still_loop"));
	}

	[Fact]
	public void GarageAudioPlaysTheRotationAndTheShowroomMusic()
	{
		GameObject go = With<GarageAudio>("Garage");
		// Garage events come on the GarageAudio message rather than Audio and take effect with no
		// frame run.
		Messenger<GarageAudio.Audio, string>.Broadcast("GarageAudio", GarageAudio.Audio.Rotation, null);
		Assert.True(Playing(go, "UI", "Sfx_vehicle_rotation"));
		Messenger<GarageAudio.Audio, string>.Broadcast("GarageAudio", GarageAudio.Audio.Rotation, "Stop");
		Assert.False(Audio.isPlaying(go, "UI"));
		Messenger<GarageAudio.Audio, string>.Broadcast("GarageAudio", GarageAudio.Audio.Music, null);
		Assert.True(Playing(go, "Music_in_Game", "Sfx_Music_showroom_loop"));
		Assert.True(Source(go, "Music_in_Game").loop);
	}

	[Fact]
	public void AChannelIsCreatedOncePerObjectAndName()
	{
		// Channels are keyed by object and name: the same pair gives the same source even when
		// false is passed, while a new name or a new object gives a new one, leaving A with two
		// sources.
		GameObject a = new GameObject("A");
		AudioSource music = Audio.AddAudioSource(a, "Music");
		Assert.Same(music, Audio.AddAudioSource(a, "Music", false));
		Assert.NotSame(music, Audio.AddAudioSource(a, "UI"));
		Assert.NotSame(music, Audio.AddAudioSource(new GameObject("B"), "Music"));
		Assert.Equal(2, a.GetComponents<AudioSource>().Length);
	}

	[Fact]
	public void PlayReplacesTheChannelsClipAndPlayOneShotPlaysOverIt()
	{
		GameObject go = new GameObject("Car");
		AudioSource source = Audio.AddAudioSource(go, "Engine");
		Audio.Play(go, "Engine", "Sfx_engine_loop", 0.5f, true, 0.8f, false, 2f, 50f, 64, AudioRolloffMode.Linear, true);
		// Play's omitted arguments go back to their defaults: this call, given only a volume of
		// 0.4, undoes the loop, pitch, distances, priority, rolloff and ignoreListenerPause of the
		// call above.
		Audio.Play(go, "Engine", "Sfx_engine_still_loop_1", 0.4f);
		Assert.Equal("Sfx_engine_still_loop_1", source.clip.name);
		Assert.False(Playing(go, "Engine", "Sfx_engine_loop"));
		Assert.Equal(new object[] { 0.4f, false, 1f, 1f, 500f, 128, AudioRolloffMode.Logarithmic, false },
			new object[] { source.volume, source.loop, source.pitch, source.minDistance, source.maxDistance, source.priority, source.rolloffMode, source.ignoreListenerPause });

		// PlayOneShot sounds over the loaded clip without replacing it or its volume, but it sets
		// the source's pitch to 1.5.
		Audio.PlayOneShot(go, "Engine", "Sfx_boost", 0.9f, 1.5f);
		Assert.True(Playing(go, "Engine", "Sfx_boost"));
		Assert.Equal("Sfx_engine_still_loop_1", source.clip.name);
		Assert.Equal(0.4f, source.volume);
		Assert.Equal(1.5f, source.pitch);
		Audio.Volume(go, "Engine", 0.2f);
		Assert.Equal(0.2f, source.volume);
		Audio.Stop(go, "Engine");
		Assert.False(Audio.isPlaying(go, "Engine"));

		// An unknown clip is reported in the log by name and does not start the channel.
		Assert.Contains("no clip named Sfx_none", Log(() => Audio.Play(go, "Engine", "Sfx_none")));
		Assert.False(Audio.isPlaying(go, "Engine"));
	}

	[Fact]
	public void DelayedPlaysEachHappenAfterTheirDelayUnlessAllIsStopped()
	{
		GameObject go = new GameObject("Rope");
		Audio.AddAudioSource(go, "Rope");
		// Each delayed play keeps its own timer: the first plays at 1.1 seconds with volume 0.5,
		// and the second has taken over by 2.1 seconds.
		Audio.PlayWithDelay(go, "Rope", "Sfx_wire_down", 1f, 0.5f);
		Audio.PlayWithDelay(go, "Rope", "Sfx_wire_up", 2f);
		Host.RunSeconds(0.9f);
		Assert.False(Audio.isPlaying(go, "Rope"));
		Host.RunSeconds(0.2f);
		Assert.True(Playing(go, "Rope", "Sfx_wire_down"));
		Assert.Equal(0.5f, Source(go, "Rope").volume);
		Host.RunSeconds(1f);
		Assert.True(Playing(go, "Rope", "Sfx_wire_up"));

		Audio.PlayWithDelay(go, "Rope", "Sfx_wire_down", 1f);
		// StopAll also cancels a delayed play that has not started yet.
		Audio.StopAll();
		Host.RunSeconds(1.5f);
		Assert.False(Audio.isPlaying(go, "Rope"));
	}

	[Fact]
	public void StopAllStopsEveryChannelAndAGoneOrUnknownChannelIgnoresEveryCall()
	{
		GameObject a = new GameObject("A");
		GameObject b = new GameObject("B");
		GameObject gone = new GameObject("Gone");
		Audio.AddAudioSource(a, "Music");
		Audio.AddAudioSource(b, "UI");
		Audio.AddAudioSource(gone, "UI");
		Audio.Play(a, "Music", "Sfx_Music_in_game_loop", 0.4f, true);
		Audio.PlayOneShot(b, "UI", "Sfx_stud_collected");
		// The channel on the destroyed object stays registered, and StopAll has to get past it.
		UnityEngine.Object.DestroyImmediate(gone);
		Audio.StopAll();
		Assert.True(Silent(a, b));

		Audio.Remove(a, "Music");
		// Each pair is a case every call must ignore: a removed channel, a name never added, a
		// destroyed object and a null object; none of them throws or plays, even a second later.
		foreach ((GameObject go, string name) in new[] { (a, "Music"), (b, "Other"), (gone, "UI"), (null, "UI") })
		{
			Audio.Play(go, name, "Sfx_Music_in_game_loop", 0.4f, true);
			Audio.PlayOneShot(go, name, "Sfx_stud_collected");
			Audio.Volume(go, name, 0.1f);
			Audio.Stop(go, name);
			Audio.Remove(go, name);
			Assert.False(Audio.isPlaying(go, name));
			Assert.False(Playing(go, name, "Sfx_Music_in_game_loop"));
		}
		Host.RunSeconds(1f);
		Assert.True(Silent(a, b));
		// Remove takes the AudioSource component off the object.
		Assert.Empty(a.GetComponents<AudioSource>());
	}

	[Fact]
	public void PauseAndResumeTheListenerAndIsMuteFollowsThePlayersSetting()
	{
		// Pause and Resume set the global AudioListener.pause; IsMute is false until the User
		// singleton's mute flag is set, and then it is true.
		Audio.Pause();
		Assert.True(AudioListener.pause);
		Audio.Resume();
		Assert.False(AudioListener.pause);
		Assert.False(Audio.IsMute());
		SingletonBehaviour<User>.instance.mute = true;
		Assert.True(Audio.IsMute());
	}
}
