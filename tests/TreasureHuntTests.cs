/*
 * Runs the treasure-hunt minigame on the scripted Host and checks what its components do.
 * LoadTreasureHunt registers a builder for the mobile scene and loads the controller's scene, and
 * that scene in turn loads the mobile one. Each test then steps frames or seconds, broadcasts
 * Messenger events and asserts on the components it finds. The constructor records the three
 * end-of-game events in order in m_heard, and Dispose removes the same delegates before the base
 * teardown. Later tests check the stud ring, the seaweed, the underwater device settings, the
 * cargo label, the air meter and the game timer on their own.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TreasureHuntTests : GameTest
{
	/// <summary>
	/// Holds event names in the order they were broadcast, with the arguments of CompleteMinigame.
	/// Tests compare the whole sequence, so an extra or reordered broadcast makes them fail.
	/// </summary>
	private readonly List<string> m_heard = new List<string>();
	/// <summary>
	/// The delegates are kept in fields because RemoveListener must receive the same delegate
	/// instances that were added. A fresh lambda written in Dispose would not match them.
	/// </summary>
	private readonly Callback m_outro, m_animationDone;
	private readonly Callback<JobType, bool> m_complete;

	public TreasureHuntTests()
	{
		m_outro = () => m_heard.Add("BeginOutro");
		m_animationDone = () => m_heard.Add("ANIMATION_DONE");
		// Produces, for example, "CompleteMinigame TreasureHunter False": the JobType name, then
		// bool.ToString().
		m_complete = (job, win) => m_heard.Add("CompleteMinigame " + job + " " + win);
		Messenger.AddListener("BeginOutro", m_outro);
		Messenger.AddListener("ANIMATION_DONE", m_animationDone);
		Messenger<JobType, bool>.AddListener("CompleteMinigame", m_complete);
	}

	/// <summary>
	/// Unsubscribes first, so broadcasts made by later tests are not recorded into this finished
	/// instance's list.
	/// </summary>
	public override void Dispose()
	{
		Messenger.RemoveListener("BeginOutro", m_outro);
		Messenger.RemoveListener("ANIMATION_DONE", m_animationDone);
		Messenger<JobType, bool>.RemoveListener("CompleteMinigame", m_complete);
		base.Dispose();
	}

	/// <summary>
	/// A MinigameController whose type is Airport and whose teardown and scoring hooks do nothing.
	/// The cargo test uses it so that the scene holds a minigame.
	/// </summary>
	private class AirportGame : MinigameController
	{
		public override JobType type { get { return JobType.Airport; } }
		protected override void Teardown() { }
		protected override void CalculateScore(Scoring scoring, GameTimer timer, bool win) { }
		protected override void CalculateStuds(StudCounter counter, GameTimer timer, bool win) { }
	}

	/// <summary>
	/// The z offset places a chest's SubPosition and Camera001 behind it and spaces the spawn
	/// points along z.
	/// </summary>
	private static GameObject Child(GameObject parent, string name, float z = 0f)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(0f, 0f, z);
		return go;
	}

	/// <summary>
	/// Builds a chest template with a bubbles child, a SubPosition point 2 units back and a
	/// Camera001 point 4 units back. The reveal moves the sub to SubPosition.
	/// </summary>
	private static GameObject Chest(TreasureType type, GameObject prefabs)
	{
		GameObject chest = Child(prefabs, type.ToString());
		chest.AddComponent<Treasure>().type = type;
		chest.AddComponent<Collider>();
		chest.AddComponent<Animator>();
		Child(chest, "Bubbles").AddComponent<ParticleSystem>();
		Child(chest, "SubPosition", -2f);
		Child(chest, "Camera001", -4f);
		chest.AddComponent<TreasureAnimation>();
		chest.AddComponent<TreasureCollector>();
		return chest;
	}

	/// <summary>
	/// The controller's scene (controller, score, studs, input and the UI root with a button and the
	/// photo) and the "TreasureHunter_Mobile" scene it loads: submarine, camera, air, radar, chest
	/// counter and spawn points, one with each set of allowed types.
	/// </summary>
	private void LoadTreasureHunt(float air, params TreasureType[] points)
	{
		// Only registers the builder here. It runs when the controller's scene loads
		// "TreasureHunter_Mobile", which is why the first test finds that name in loads.
		Host.RegisterScene("TreasureHunter_Mobile", () =>
		{
			GameObject sub = new GameObject("Submarine");
			sub.tag = "Player";
			sub.AddComponent<Rigidbody>();
			sub.AddComponent<Collider>();
			sub.AddComponent<PhysicSubmarine>();
			Child(sub, "Crew").AddComponent<Animator>();
			GameObject camera = new GameObject("Camera");
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>();
			camera.AddComponent<CameraFollow>();
			GameObject fade = Child(camera, "Fade");
			fade.AddComponent<AttachToCamera>();
			fade.AddComponent<Flash>();
			// Air drains at 10 per second once the meter starts, so the first test's 20 lasts 2 s
			// of play.
			new GameObject("Air").AddComponent<AirMeter>().maxAir = air;
			new GameObject("Radar").AddComponent<RadarUI>();
			new GameObject("Audio").AddComponent<TreasureHunterAudio>();
			GameObject counter = new GameObject("Counter");
			counter.AddComponent<UIScale>();
			GameObject label = Child(counter, "Label");
			label.AddComponent<UILabel>();
			label.AddComponent<UITreasure>();
			GameObject prefabs = new GameObject("Prefabs");
			// The object is deactivated before the chests are built under it. FindObjectsOfType
			// skips inactive objects, so only spawned copies count as treasures.
			prefabs.SetActive(false);
			GameObject spawner = new GameObject("Treasures");
			// Point i sits at z = 10·(i+1), giving 10, 20, 30. The win test uses this to tell
			// which point took each chest.
			for (int i = 0; i < points.Length; i++)
				Child(spawner, "Point", 10f * (i + 1)).AddComponent<TreasureSpawnPoint>().availableTreasures = points[i];
			spawner.AddComponent<TreasureSpawnPoints>().treasurePrefab = new[]
			{
				Chest(TreasureType.WhaleSkeleton, prefabs), Chest(TreasureType.ChestHideout, prefabs), Chest(TreasureType.ShipWreck, prefabs)
			};
		});
		// The controller's scene. The tests look up the UI root's "Button" and
		// "Camera/Pictures/Picture" by path.
		LoadScene("TreasureHunter", () =>
		{
			new GameObject("Input").AddComponent<InputManager>();
			GameObject ui = new GameObject("UI Root");
			ui.tag = "UIRoot";
			Child(ui, "Button").AddComponent<UIEventTrigger>();
			GameObject uiCamera = Child(ui, "Camera");
			Child(uiCamera, "CameraPicture");
			Child(Child(uiCamera, "Pictures"), "Picture").AddComponent<UISprite>();
			new GameObject("Controller").AddComponent<TreasureHunterMinigameController>();
			GameObject score = new GameObject("Score");
			score.AddComponent<Scoring>();
			score.AddComponent<StudCounter>();
		});
	}

	private static T Find<T>() where T : Object { return Object.FindObjectOfType<T>(); }

	/// <summary>
	/// Fakes a trigger contact by sending OnTriggerEnter with the toucher's collider, adding a
	/// collider if the toucher has none.
	/// </summary>
	private static void Touch(GameObject chest, GameObject by)
	{
		chest.SendMessage("OnTriggerEnter", by.GetComponent<Collider>() ?? by.AddComponent<Collider>());
	}

	[Fact]
	public void AMinigameRunsFromItsIntroToItsOutro()
	{
		// 20 units of air and two spawn points, one for each chest type.
		LoadTreasureHunt(20f, TreasureType.WhaleSkeleton, TreasureType.ChestHideout);
		Assert.Contains("TreasureHunter_Mobile", loads);
		PhysicSubmarine sub = Find<PhysicSubmarine>();
		AirMeter meter = Find<AirMeter>();
		// After one frame the sub is still disabled with input off, because nothing runs until the
		// intro completes.
		Host.Frame();
		Assert.False(sub.enabled);
		Assert.False(sub.InputEnable);

		// The controller hands the UI's buttons to InputManager.
		GameObject button = GameObject.Find("UI Root/Button");
		button.SendMessage("OnPress", true);
		Assert.True(Find<InputManager>().isPress);
		button.SendMessage("OnPress", false);
		Assert.False(Find<InputManager>().isPress);

		// Baseline z, used to show that the engine moves the sub forward more than 1 unit in its
		// first second of input.
		float z = sub.transform.position.z;
		Messenger.Broadcast("CompleteIntro");
		Assert.True(sub.enabled && sub.InputEnable && meter.started);
		Host.RunSeconds(1f);
		Assert.True(sub.transform.position.z > z + 1f);
		// Studs found during play. Nothing has been broadcast yet because the game has not ended.
		Find<StudCounter>().AddStuds(40);
		Assert.Empty(m_heard);

		// The air runs out after 2 s: a loss, the studs found during play still paid.
		Host.RunSeconds(1.5f);
		Assert.Equal(0f, meter.AirRemaining);
		Assert.False(meter.started);
		Assert.False(sub.InputEnable);
		// On the loss the engine is cut, drag is set to 1 and the spawn points stop being
		// collectable.
		Assert.Equal(0f, sub.enginePower);
		Assert.Equal(1f, sub.rigidbody.drag);
		Assert.False(Find<TreasureSpawnPoints>().Collectable);
		// A loss scores 0, yet the 40 studs are both on the counter and credited to User.
		Assert.Equal(0, Find<Scoring>().score);
		Assert.Equal(40, Find<StudCounter>().studs);
		Assert.Equal(40, User.instance.GetStuds());
		// BeginOutro comes before CompleteMinigame, and the win flag is False.
		Assert.Equal(new[] { "BeginOutro", "CompleteMinigame TreasureHunter False" }, m_heard);

		// A new User after a restart still reads 40, so the studs were written to the save and not
		// only held in memory.
		Host.Restart();
		LoadScene("City", () => new GameObject("User").AddComponent<User>());
		Assert.Equal(40, User.instance.GetStuds());
	}

	[Fact]
	public void FindingEveryChestWinsTheTreasureHunt()
	{
		// 1000 air cannot run out here. The first point allows the wreck or the skeleton; the
		// other two allow one type each.
		LoadTreasureHunt(1000f, TreasureType.ShipWreck | TreasureType.WhaleSkeleton, TreasureType.WhaleSkeleton, TreasureType.ChestHideout);
		Host.Frame();
		Messenger.Broadcast("CompleteIntro");
		Host.RunSeconds(1f);

		// Three points allow two chests: the ship wreck on the one point that allows it, one more on another.
		TreasureSpawnPoints spawner = Find<TreasureSpawnPoints>();
		Assert.Equal(2, spawner.numTreasures);
		// The spawn points are destroyed once the chests are placed.
		Assert.Empty(Object.FindObjectsOfType<TreasureSpawnPoint>());
		List<GameObject> chests = new List<GameObject>();
		foreach (Treasure t in Object.FindObjectsOfType<Treasure>()) chests.Add(t.gameObject);
		Assert.Equal(2, chests.Count);
		// FindObjectsOfType gives no fixed order, so the list is flipped to put the wreck first.
		if (chests[1].GetComponent<Treasure>().type == TreasureType.ShipWreck) chests.Reverse();
		Assert.Equal(TreasureType.ShipWreck, chests[0].GetComponent<Treasure>().type);
		// Only the first point allows the wreck, so it sits at z 10. The other chest is on point
		// two or three, at z 20 or 30.
		Assert.Equal(10f, chests[0].transform.position.z, 3);
		Assert.Contains(chests[1].transform.position.z, new[] { 20f, 30f });
		// The radar holds one entry per placed chest and drops an entry when its chest is
		// collected.
		Assert.Equal(2, Find<RadarUI>().treasures.Count);

		PhysicSubmarine sub = Find<PhysicSubmarine>();
		AirMeter meter = Find<AirMeter>();
		UILabel label = GameObject.Find("Counter/Label").GetComponent<UILabel>();
		// A touch by the camera collects nothing, and the score stays 0; the sub's touch that
		// follows does collect.
		Touch(chests[0], Find<Camera>().gameObject);
		Assert.Equal(0, Find<Scoring>().score);
		float before = meter.AirRemaining;
		Touch(chests[0], sub.gameObject);
		Assert.Equal(8500, Find<Scoring>().score);
		// A collection adds 250 air, capped at the 1000 maximum. After 1 s air is 990, and 990 +
		// 250 = 1240 is clamped to 1000.
		Assert.Equal(System.Math.Min(1000f, before + 250f), meter.AirRemaining);
		// With its collider off, further contacts with this chest fire no triggers.
		Assert.False(chests[0].GetComponent<Collider>().enabled);
		Assert.Single(Find<RadarUI>().treasures);
		// The counter label, which reads collected/total, updates on the next frame.
		Host.Frame();
		Assert.Equal("1/2", label.text);
		// stop freezes the air drain for the reveal, as AirAndTimerRunOnlyWhileStarted shows for
		// the meter alone.
		Assert.True(meter.stop);

		// The reveal: the sub drawn to the chest, the camera flown to it, the chest opened, the photo shown.
		Host.RunSeconds(3.5f);
		// By 3.5 s the sub is back in the ok state and parked exactly on the chest's SubPosition
		// point.
		Assert.Equal(SubmarineState.ok, sub.State);
		Assert.True(chests[0].transform.Find("SubPosition").position == sub.transform.position);
		Assert.False(Camera.main.GetComponent<CameraFollow>().enabled);
		Assert.True(chests[0].GetComponent<Animator>().GetBool("OpenTreasure"));
		Assert.Equal("deepSeaPhoto03", GameObject.Find("UI Root/Camera/Pictures/Picture").GetComponent<UISprite>().spriteName);
		// Opening the chest pays 25 studs to the counter.
		Assert.Equal(25, Find<StudCounter>().studs);
		// ANIMATION_DONE comes only when the reveal ends, within the next 10 s. After it the
		// camera follows again, the air drains again and input returns.
		Assert.DoesNotContain("ANIMATION_DONE", m_heard);
		Host.RunSeconds(10f);
		Assert.Equal(new[] { "ANIMATION_DONE" }, m_heard);
		Assert.True(Find<CameraFollow>().enabled);
		Assert.False(meter.stop);
		Assert.True(sub.InputEnable);

		// The second chest ends the hunt; 20 s covers its reveal and the outro.
		Touch(chests[1], sub.gameObject);
		Host.RunSeconds(20f);
		Assert.Equal("2/2", label.text);
		float air = meter.AirRemaining;
		// The final score is 8500 per chest plus a tenth of the remaining air, truncated. For
		// example, 950 air gives 17000 + 95.
		Assert.Equal(17000 + (int)(air * 0.1f), Find<Scoring>().score);
		// User receives the two chests' 50 studs plus 3.5 per unit of air left, truncated. For
		// example, 950 air gives 50 + 3325.
		Assert.Equal(50 + (int)(air * 3.5f), User.instance.GetStuds());
		// Both reveals finish before the outro, and the win is reported as True.
		Assert.Equal(new[] { "ANIMATION_DONE", "ANIMATION_DONE", "BeginOutro", "CompleteMinigame TreasureHunter True" }, m_heard);
	}

	[Fact]
	public void StudRingsSeaweedAndWeakDevicesUnderwater()
	{
		// Builds a sub by hand, with no scene, so each underwater component can be driven
		// directly.
		GameObject sub = new GameObject("Submarine");
		sub.tag = "Player";
		sub.AddComponent<Rigidbody>();
		Collider hull = sub.AddComponent<Collider>();
		PhysicSubmarine physics = sub.AddComponent<PhysicSubmarine>();
		StudCounter counter = new GameObject("Score").AddComponent<StudCounter>();
		GameObject ring = new GameObject("Ring");
		ring.transform.position = new Vector3(0f, 0f, 5f);
		// Three studs at local z 0, 1 and 2, their colliders off until the ring is entered.
		for (int i = 0; i < 3; i++) Child(ring, "Stud", i).AddComponent<Collider>().enabled = false;
		ring.AddComponent<DSStudCircle>();
		// Entering the ring turns its studs' colliders on.
		ring.SendMessage("OnTriggerEnter", hull);
		Assert.True(ring.transform.GetChild(2).GetComponent<Collider>().enabled);
		// Within a second every stud is counted and removed from the ring.
		Host.RunSeconds(1f);
		Assert.Equal(3, counter.studs);
		Assert.Equal(0, ring.transform.childCount);
		// Entering the emptied ring again destroys it. The destruction takes effect after a frame,
		// when Unity's == null holds for the ring.
		ring.SendMessage("OnTriggerEnter", hull);
		Host.Frame();
		Assert.True(ring == null);

		// Inside the seaweed the sub is held to half its top speed; once out it speeds up again.
		GameObject weed = new GameObject("Seaweed");
		weed.AddComponent<DeepSeaAlgea>();
		weed.SendMessage("OnTriggerEnter", hull);
		// 150 frames of contact let the speed settle at the seaweed cap.
		for (int i = 0; i < 150; i++)
		{
			weed.SendMessage("OnTriggerStay", hull);
			Host.Frame();
		}
		Assert.Equal(physics.MaxSpeed * 0.5f, sub.rigidbody.velocity.magnitude, 3);
		weed.SendMessage("OnTriggerExit", hull);
		Host.RunSeconds(3f);
		// Three seconds after leaving the seaweed the sub is above 60% of MaxSpeed, past the 50%
		// cap.
		Assert.True(sub.rigidbody.velocity.magnitude > physics.MaxSpeed * 0.6f);

		// Fog is off everywhere; below API 18 the close fog goes, on a Galaxy S4 the post effects too.
		string[][] devices = { new[] { "API-19", "Pixel" }, new[] { "API-17", "Pixel" }, new[] { "API-19", "GT-I9505" } };
		// For each device, records whether UnderwaterEffect and PostEffectsBase remain after a
		// frame.
		bool[][] kept = { new[] { true, true }, new[] { false, true }, new[] { false, false } };
		for (int i = 0; i < devices.Length; i++)
		{
			// The operating system and model are set on Host before each camera is built, so the
			// camera's settings see them on its first frame.
			Host.operatingSystem = "Android OS / " + devices[i][0];
			Host.deviceModel = devices[i][1];
			// Fog is turned back on before each case, so the assertion shows that the settings
			// turned it off.
			RenderSettings.fog = true;
			GameObject camera = new GameObject("Camera");
			camera.AddComponent<UnderwaterEffect>();
			camera.AddComponent<PostEffectsBase>();
			camera.AddComponent<UnderwaterSettings>();
			Host.Frame();
			Assert.False(RenderSettings.fog);
			Assert.Equal(kept[i], new[] { camera.GetComponent<UnderwaterEffect>() != null, camera.GetComponent<PostEffectsBase>() != null });
		}
	}

	[Fact]
	public void UICargoCountsTheCargoOfTheSceneMinigame()
	{
		// The hold's 3 and the train's 7 differ, so the label's value shows which source UICargo
		// reads.
		new GameObject("Hold").AddComponent<CargoHold>().cargo = 3;
		new GameObject("Train").AddComponent<TrainCargoGameController>().Sucess = 7;
		GameObject airport = new GameObject("Airport");
		// With the Airport minigame in the scene, the label takes the hold's 3 and not the train's
		// 7.
		airport.AddComponent<AirportGame>();
		UILabel label = new GameObject("Cargo").AddComponent<UICargo>().GetComponent<UILabel>();
		Host.Frame();
		Assert.Equal("3", label.text);

		// No minigame to name the source: the label is left as it is.
		Object.DestroyImmediate(airport);
		label = new GameObject("Cargo").AddComponent<UICargo>().GetComponent<UILabel>();
		// A marker value that shows the label was left untouched.
		label.text = "-";
		Host.Frame();
		Assert.Equal("-", label.text);
	}

	[Fact]
	public void SpawnPointsWithoutAnAllowedTypePlaceNoChest()
	{
		// Two spawn points that allow no treasure type at all.
		LoadTreasureHunt(1000f, 0, 0);
		Host.Frame();
		// numTreasures is 1 even though no chest can be placed, so the label reads 0/1.
		Assert.Equal(1, Find<TreasureSpawnPoints>().numTreasures);
		Assert.Empty(Object.FindObjectsOfType<Treasure>());
		Assert.Empty(Object.FindObjectsOfType<TreasureSpawnPoint>());
		Assert.Equal("0/1", GameObject.Find("Counter/Label").GetComponent<UILabel>().text);

		// A drawn point without a type is passed over, so every chest is still placed.
		for (int i = 0; i < 10; i++)
		{
			// Each pass loads a fresh scene with the same setup, repeated because which point is
			// drawn can change from run to run.
			LoadTreasureHunt(1000f, 0, TreasureType.WhaleSkeleton, TreasureType.ChestHideout);
			Assert.Equal(2, Object.FindObjectsOfType<Treasure>().Length);
		}
	}

	[Fact]
	public void AirAndTimerRunOnlyWhileStarted()
	{
		// maxAir defaults to 1000, and nothing drains until started is set.
		AirMeter meter = new GameObject("Air").AddComponent<AirMeter>();
		Host.RunSeconds(1f);
		Assert.Equal(1000f, meter.AirRemaining);
		meter.started = true;
		Host.RunSeconds(10f);
		// 10 s at 10 per second leaves 900.
		Assert.Equal(900f, meter.AirRemaining, 1);
		meter.stop = true;
		Host.RunSeconds(1f);
		Assert.Equal(900f, meter.AirRemaining, 1);
		// Collecting air brings 900 back up to the 1000 cap.
		Messenger.Broadcast("AIR_COLLECTED");
		Assert.Equal(1000f, meter.AirRemaining);

		// The timer counts down only between StartTimer and StopTimer. It goes from 2 to 1 after
		// one running second, then stops at 0, not -1, after two more.
		GameTimer timer = new GameObject("Timer").AddComponent<GameTimer>();
		timer.remaining = 2f;
		Host.RunSeconds(1f);
		Assert.Equal(2f, timer.remaining);
		Messenger.Broadcast("StartTimer");
		Host.RunSeconds(1f);
		Messenger.Broadcast("StopTimer");
		Host.RunSeconds(1f);
		Assert.Equal(1f, timer.remaining, 2);
		Messenger.Broadcast("StartTimer");
		Host.RunSeconds(2f);
		Assert.Equal(0f, timer.remaining);
	}
}
