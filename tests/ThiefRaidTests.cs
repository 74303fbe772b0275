/*
 * Builds a Thief Raid scene by hand and drives it with touches, the Space key and messages. It
 * covers running, jumping and diving, catching a thief into its catch sequence, and winning once
 * each thief is caught. It also covers cornering a thief and the catch button shown between intro
 * and outro. Each test instance records every CompleteMinigame call as "job win" in m_heard for
 * the tests to compare.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ThiefRaidTests : GameTest
{
	private readonly List<string> m_heard = new List<string>();
	private readonly Callback<JobType, bool> m_complete;

	public ThiefRaidTests()
	{
		// xUnit builds a new instance per test, so each test registers its own listener. Dispose
		// removes it so an earlier instance stops collecting later tests' broadcasts.
		m_complete = (job, win) => m_heard.Add(job + " " + win);
		Messenger<JobType, bool>.AddListener("CompleteMinigame", m_complete);
	}

	public override void Dispose()
	{
		Messenger<JobType, bool>.RemoveListener("CompleteMinigame", m_complete);
		base.Dispose();
	}

	private static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>
	/// The raid's scene: the ground, the player, the raid's joystick, sound, controller and score, the
	/// catch button's UI, the minifig factory, the catch sequence and a thief at each place.
	/// </summary>
	private void LoadRaid(params Vector3[] thieves)
	{
		LoadScene("ThiefRaid", () =>
		{
			// The ground box is 1 high, centred at y -0.5, so its top is at y 0, the height the
			// player is expected to land at.
			new GameObject("Ground").AddComponent<BoxCollider>().bounds = new Bounds(new Vector3(0f, -0.5f, 0f), new Vector3(200f, 1f, 200f));
			GameObject player = new GameObject("Player");
			player.tag = "Player";
			player.AddComponent<CharacterController>();
			player.AddComponent<InputManager>();
			Child(player, "Model").AddComponent<Animator>();
			player.AddComponent<CharacterMovement>();
			player.AddComponent<CatchBehaviour>();
			player.AddComponent<Menace>();
			new GameObject("Joystick").AddComponent<EasyJoystick>().gameObject.AddComponent<ThiefraidJoystickManager>();
			new GameObject("Audio").AddComponent<ThiefRaidAudio>();
			GameObject game = new GameObject("Game");
			game.AddComponent<ThiefRaidGameController>();
			game.AddComponent<Scoring>();
			game.AddComponent<StudCounter>();
			GameObject ui = new GameObject("UI");
			GameObject button = Child(ui, "CatchButton");
			button.AddComponent<JumpTrigger>();
			// The catch button starts inactive. JumpButtonHandler on its parent is expected to
			// show it on CompleteIntro and hide it on BeginOutro.
			button.SetActive(false);
			ui.AddComponent<JumpButtonHandler>();

			GameObject prefabs = new GameObject("Prefabs");
			// Prefabs stays inactive so the cap and catch sequence serve only as templates. Each
			// thief's "Cap(Clone)" child and red material match what the factory holds, and the
			// catch sequence is expected to copy them.
			prefabs.SetActive(false);
			Material red = new Material(Shader.Find("Diffuse")) { name = "Burglar_Red" };
			MinifigFactory factory = new GameObject("Minifigs").AddComponent<MinifigFactory>();
			factory.materials = new[] { red };
			factory.accessories = new[] { Child(prefabs, "Cap") };
			GameObject sequence = Child(prefabs, "CatchSequence");
			Child(sequence, "Burglar");
			Child(sequence, "mesh_Burglar_LOD0").AddComponent<SkinnedMeshRenderer>();
			foreach (Vector3 at in thieves)
			{
				GameObject thief = new GameObject("Thief");
				thief.tag = "Enemy";
				thief.transform.position = at;
				thief.AddComponent<BoxCollider>();
				GameObject model = Child(thief, "Model");
				model.AddComponent<Animator>();
				model.AddComponent<SkinnedMeshRenderer>().sharedMaterial = red;
				Child(thief, "Cap(Clone)").AddComponent<MinifigAccessory>();
				thief.AddComponent<Catchable>().catchSequencePrefab = sequence;
				thief.AddComponent<NavAgentFlee>();
			}
		});
	}

	private static GameObject Player { get { return GameObject.Find("Player"); } }

	private static Animator Model { get { return Player.transform.Find("Model").GetComponent<Animator>(); } }

	private static bool Heard(string channel, string clip) { return AudioManager.instance.isPlaying(GameObject.Find("Audio"), channel, clip); }

	/// <summary>
	/// Feeds one touch with id 1 at screen position (x, y) in the given phase, then runs the given
	/// frames so the joystick and movement can act on it.
	/// </summary>
	private static void Stick(float x, float y, TouchPhase phase, int frames = 3)
	{
		Host.Touch(new Touch(1, new Vector2(x, y), phase));
		Host.RunFrames(frames);
	}

	private static void Hit(GameObject thief)
	{
		Player.SendMessage("OnControllerColliderHit", new ControllerColliderHit { collider = thief.GetComponent<Collider>() });
	}

	[Fact]
	public void RunningMovesThePlayerByTheJoystickWithItsAnimationAndSteps()
	{
		LoadRaid();
		// Worked: a touch at (150, 250) is expected to run the player towards +z at animation
		// speed 1 with the running sound. Moving it to (250, 150) turns the player towards +x with
		// angular_speed 1, and releasing it stops the sound.
		Stick(150f, 250f, TouchPhase.Began);
		Assert.True(Player.transform.position.z > 0.1f);
		Assert.Equal(1f, Model.GetFloat("speed"), 3);
		Assert.True(Heard("Running", "Sfx_minifig_running_4"));
		Stick(250f, 150f, TouchPhase.Moved);
		Assert.Equal(1f, Model.GetFloat("angular_speed"));
		Assert.True(Player.transform.forward.x > 0.1f);
		Stick(250f, 150f, TouchPhase.Ended);
		Assert.False(Heard("Running", "Sfx_minifig_running_4"));

		int landings = 0;
		Callback<ThiefRaidAudio.AudioEnum, string> landed = (a, s) => landings += a == ThiefRaidAudio.AudioEnum.MissingADive ? 1 : 0;
		Messenger<ThiefRaidAudio.AudioEnum, string>.AddListener("Audio", landed);
		// A one-frame Space press jumps. At 0.3 s the model is falling above y 0.5; by 1.3 s it
		// has landed at 0, with exactly one MissingADive message and its sound.
		Host.HoldKey(KeyCode.Space);
		Host.Frame();
		Host.HoldKey(KeyCode.Space, false);
		Assert.True(Model.GetBool("jump"));
		Host.RunSeconds(0.3f);
		Assert.True(Model.GetBool("falling") && Player.transform.position.y > 0.5f);
		Host.RunSeconds(1f);
		Messenger<ThiefRaidAudio.AudioEnum, string>.RemoveListener("Audio", landed);
		Assert.False(Model.GetBool("falling"));
		Assert.Equal(0f, Player.transform.position.y, 3);
		Assert.True(Heard("Event", "Sfx_missing_a_dive"));
		Assert.Equal(1, landings);

		Player.SendMessage("OnSetMovementEnabled", false);
		Vector3 stopped = Player.transform.position;
		Stick(150f, 250f, TouchPhase.Began);
		Assert.Equal(stopped, Player.transform.position);
	}

	[Fact]
	public void ADiveCatchesATouchedThiefOnceAndShowsItCaughtInItsOutfit()
	{
		LoadRaid(new Vector3(0f, 0f, 3f), new Vector3(60f, 0f, 0f));
		GameObject thief = GameObject.Find("Thief");
		Messenger.Broadcast("CompleteIntro");
		Click("UI/CatchButton");
		Host.Frame();
		Assert.True(Model.GetBool("catch"));
		Assert.True(Heard("Event", "Sfx_minifig_jumping"));
		Assert.False(Player.GetComponent<Menace>().threatening);

		// After the hits the thief stops fleeing and plays pushed, and no minigame has completed
		// while the other thief is free. The spawned catch sequence dresses its Burglar in the
		// thief's Cap and the Burglar_Red material.
		Hit(thief);
		Hit(thief);
		Assert.False(thief.GetComponent<NavAgentFlee>().enabled);
		Assert.True(thief.GetComponentInChildren<Animator>().GetBool("pushed"));
		Assert.Empty(m_heard);
		Transform burglar = GameObject.Find("CatchSequence(Clone)/Burglar").transform;
		Assert.NotNull(burglar.Find("Cap(Clone)"));
		Assert.Equal("Burglar_Red", GameObject.Find("CatchSequence(Clone)/mesh_Burglar_LOD0").GetComponent<SkinnedMeshRenderer>().sharedMaterial.name);
		// The next frame removes the thief and hides the player's model. 4 s later the model is
		// back and threatening again, with the catch and wire sounds playing.
		Host.Frame();
		Assert.True(thief == null);
		Assert.False(Model.gameObject.activeSelf);

		Host.RunSeconds(4f);
		Assert.True(Model.gameObject.activeSelf && Player.GetComponent<Menace>().threatening);
		Assert.True(Heard("Event", "Sfx_catching_a_burglar") && Heard("Rope", "Sfx_wire_down"));
	}

	[Fact]
	public void TheRaidIsWonWhenEveryAnnouncedThiefIsCaught()
	{
		LoadRaid(new Vector3(60f, 0f, 0f), new Vector3(0f, 0f, 60f));
		GameObject[] thieves = GameObject.FindGameObjectsWithTag("Enemy");
		// Worked: catching the first of two thieves completes nothing. Catching the second
		// completes the raid as "Raid True" one frame later, even though the first catch sequence
		// was already destroyed.
		thieves[0].SendMessage("OnCatch");
		Assert.Empty(m_heard);
		Object.DestroyImmediate(GameObject.Find("CatchSequence(Clone)"));
		thieves[1].SendMessage("OnCatch");
		Assert.NotNull(GameObject.Find("CatchSequence(Clone)"));
		Host.Frame();
		Assert.Equal(new[] { "Raid True" }, m_heard);
	}

	[Fact]
	public void ACorneredThiefTurnsToThePlayerAndTheCatchButtonShowsBetweenIntroAndOutro()
	{
		LoadRaid(new Vector3(0f, 0f, 10f), new Vector3(0f, 0f, 40f));
		GameObject[] thieves = GameObject.FindGameObjectsWithTag("Enemy");
		GameObject corner = new GameObject("Corner");
		corner.AddComponent<CornerThiefEvent>();
		// CornerThiefEvent is expected to add its own trigger sphere. The first thief to enter
		// stops fleeing, while the second, entering afterwards, keeps fleeing.
		Assert.True(corner.GetComponent<SphereCollider>().isTrigger);
		corner.SendMessage("OnTriggerEnter", thieves[0].GetComponent<Collider>());
		corner.SendMessage("OnTriggerEnter", thieves[1].GetComponent<Collider>());
		Assert.False(thieves[0].GetComponent<NavAgentFlee>().enabled);
		Assert.True(thieves[1].GetComponent<NavAgentFlee>().enabled);
		Host.RunSeconds(1f);
		// Worked: the player is at the origin and the cornered thief at z 10, so facing the player
		// means a forward of about (0, 0, -1).
		Assert.True(thieves[0].transform.forward.z < -0.99f);

		GameObject button = GameObject.Find("UI").transform.Find("CatchButton").gameObject;
		Messenger.Broadcast("CompleteIntro");
		Assert.True(button.activeSelf);
		Messenger.Broadcast("BeginOutro");
		Assert.False(button.activeSelf);
	}

	[Fact]
	public void ADiveWaitsForTheGroundAndAStoppedCatcherOrAnotherJobLeavesThingsAlone()
	{
		LoadRaid(new Vector3(60f, 0f, 0f));
		Host.HoldKey(KeyCode.Space);
		Host.Frame();
		Host.HoldKey(KeyCode.Space, false);
		// The JumpTrigger arrives mid-jump, so catch stays unset for five frames. It is set within
		// the next second, once the jump is over.
		Messenger<bool>.Broadcast("JumpTrigger", true);
		Host.RunFrames(5);
		Assert.False(Model.GetBool("catch"));
		Host.RunSeconds(1f);
		Assert.True(Model.GetBool("catch"));

		Player.SendMessage("OnSetMovementEnabled", false);
		GameObject thief = GameObject.Find("Thief");
		Hit(thief);
		Assert.True(thief.GetComponent<NavAgentFlee>().enabled);

		// With the raid's controller replaced by SwampGameController, a new JumpButtonHandler is
		// expected to leave its catch button hidden on CompleteIntro.
		Object.DestroyImmediate(Object.FindObjectOfType<ThiefRaidGameController>().gameObject);
		new GameObject("Swamp").AddComponent<SwampGameController>();
		GameObject ui = new GameObject("OtherUI");
		GameObject button = Child(ui, "CatchButton");
		button.SetActive(false);
		ui.AddComponent<JumpButtonHandler>();
		Host.Frame();
		Messenger.Broadcast("CompleteIntro");
		Assert.False(button.activeSelf);
	}
}
