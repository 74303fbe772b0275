/*
 * Builds Swamp Police pieces and the City–Arctic boat trip by hand, then drives them with Host's
 * clock. It covers the alligator's dive and bite, hit sounds, the rubber band on the runner's
 * speed, the sliding bridge, and engine spray and wake particles. It ends with a full trip through
 * SceneManager loads. Tagged and Child set up the objects these components find by tag or by child
 * path.
 */
using System;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class SwampBoatTests : GameTest
{
	private static GameObject Tagged(string name, string tag, Vector3 position)
	{
		GameObject go = new GameObject(name);
		go.tag = tag;
		go.transform.position = position;
		return go;
	}

	/// <summary>
	/// Walks a slash-separated path one name at a time, reusing a child of that name if present and
	/// creating it otherwise, and returns the last object. For example, "Animation/Boat/BoatRunner"
	/// yields three nested objects, and later calls sharing a prefix reuse them.
	/// </summary>
	private static GameObject Child(GameObject parent, string path)
	{
		foreach (string name in path.Split('/'))
		{
			Transform found = parent.transform.Find(name);
			GameObject next = found != null ? found.gameObject : new GameObject(name);
			next.transform.parent = parent.transform;
			parent = next;
		}
		return parent;
	}

	[Fact]
	public void AnAlligatorDivesNearTheBoatOrTheEnemyAndAttacksAPlayerTouchingIt()
	{
		GameObject enemy = Tagged("Crook", "Enemy", new Vector3(100f, 0f, 0f));
		GameObject boat = Tagged("Boat", "Player", new Vector3(0f, 0f, 100f));
		Collider hull = boat.AddComponent<PhysicsBoat>().gameObject.AddComponent<Collider>();
		AlligatorDive dive = new GameObject("Alligator").AddComponent<AlligatorDive>();
		dive.speed = 5f;
		GameObject jaw = Child(dive.gameObject, "Jaw");
		jaw.AddComponent<AlligatorAnimatorEventHelper>();
		Animator animator = dive.GetComponent<Animator>();
		Func<float> depth = () => dive.transform.position.y;

		// Worked: with the boat 19 away, the alligator is expected to sink to y -1 within 2 s, and
		// the enemy 19 away has the same effect. With both 100 away it rises back to about 0.
		boat.transform.position = new Vector3(0f, 0f, 19f);
		Host.RunSeconds(2f);
		Assert.InRange(depth(), -1f, -0.99f);
		boat.transform.position = new Vector3(0f, 0f, 100f);
		enemy.transform.position = new Vector3(19f, 0f, 0f);
		Host.RunSeconds(1f);
		Assert.InRange(depth(), -1f, -0.99f);
		enemy.transform.position = new Vector3(100f, 0f, 0f);
		Host.RunSeconds(2f);
		Assert.InRange(depth(), -0.01f, 0f);

		// The first touch from the player's hull sets Attack. A second touch 0.8 s later does not
		// extend it: Attack clears 0.06 s after that, about 0.86 s after the first touch.
		jaw.SendMessage("OnTriggerEnter", hull);
		Assert.True(animator.GetBool("Attack"));
		Host.RunSeconds(0.8f);
		jaw.SendMessage("OnTriggerEnter", hull);
		Assert.True(animator.GetBool("Attack"));
		Host.RunSeconds(0.06f);
		Assert.False(animator.GetBool("Attack"));

		// Anything but the player is let be; a dive breaks off an attack.
		jaw.SendMessage("OnTriggerEnter", enemy.AddComponent<Collider>());
		Assert.False(animator.GetBool("Attack"));
		jaw.SendMessage("OnTriggerEnter", hull);
		boat.transform.position = Vector3.zero;
		Host.Frame();
		Assert.False(animator.GetBool("Attack"));
	}

	[Fact]
	public void SwampHitsSoundAndTheRubberBandHoldsTheRunnersSpeed()
	{
		new GameObject("Boat").AddComponent<PhysicsBoat>().gameObject.AddComponent<Rigidbody>();
		GameObject audio = new GameObject("Audio");
		audio.AddComponent<SwampPoliceAudio>();
		Func<SwampPoliceHits.Hits, GameObject> place = hits =>
		{
			SwampPoliceHits at = new GameObject(hits.ToString()).AddComponent<SwampPoliceHits>();
			at.hits = hits;
			return at.gameObject;
		};
		GameObject mud = place(SwampPoliceHits.Hits.Mud), log = place(SwampPoliceHits.Hits.Obstacles);
		GameObject plants = place(SwampPoliceHits.Hits.WaterPlants);
		Func<string, bool> hit = clip => AudioManager.instance.isPlaying(audio, "Hit", clip);

		// Mud plays its loop only while its trigger is occupied, and an obstacle plays on
		// collision. After the obstacle's exit, water plants are expected to leave the Hit channel
		// silent.
		mud.SendMessage("OnTriggerEnter", mud.AddComponent<Collider>());
		Assert.True(hit("Sfx_Hitting_mud_loop"));
		mud.SendMessage("OnTriggerExit", mud.GetComponent<Collider>());
		Assert.False(hit("Sfx_Hitting_mud_loop"));
		log.SendMessage("OnCollisionEnter", new Collision());
		Assert.True(hit("Sfx_Hitting_breakable_obstacle"));
		log.SendMessage("OnCollisionExit", new Collision());
		plants.SendMessage("OnCollisionEnter", new Collision());
		Assert.False(AudioManager.instance.isPlaying(audio, "Hit"));

		Movement crook = new GameObject("Crook").AddComponent<Movement>();
		SwampRubberModifier rubber = new GameObject("Rubber").AddComponent<SwampRubberModifier>();
		rubber.target = new GameObject("Player");
		rubber.runner = crook.gameObject;
		rubber.duration = 1f;
		rubber.speed = 20f;
		rubber.SendMessage("OnTriggerEnter", crook.gameObject.AddComponent<Collider>());
		Assert.Equal(0f, crook.maxSpeed);
		rubber.SendMessage("OnTriggerEnter", rubber.target.AddComponent<Collider>());
		// While the hold lasts, maxSpeed is expected to be set back to speed 20 every frame even
		// after the test lowers it to 1. It still holds at 45 frames, and ten frames later the
		// lowered 1 stays.
		for (int i = 0; i < 45; i++)
		{
			crook.maxSpeed = 1f;
			Host.Frame();
			Assert.Equal(20f, crook.maxSpeed);
		}
		Host.RunFrames(10);
		crook.maxSpeed = 1f;
		Host.Frame();
		Assert.Equal(1f, crook.maxSpeed);
	}

	[Fact]
	public void TheBridgeSlidesOverAndBackAndTheBoatSprays()
	{
		GameObject player = Tagged("Boat", "Player", new Vector3(0f, 0f, -5f));
		GameObject start = new GameObject("Start");
		GameObject end = Tagged("Destination", "Untagged", new Vector3(10f, 0f, 0f));
		end.transform.rotation = Quaternion.AngleAxis(135f, Vector3.up);
		GameObject span = new GameObject("Bridge");
		Renderer deck = Child(span, "Deck").AddComponent<Renderer>();
		BoatBridge bridge = span.AddComponent<BoatBridge>();
		bridge.start = start.transform;
		bridge.destination = end.transform;

		// Worked: start is at the origin and the destination at x 10. 0.36 s after CreateObject
		// the bridge shows at x about 5.14. At 1.68 s it sits on the destination, facing against
		// the destination's forward.
		bridge.SendMessage("CreateObject");
		Host.RunSeconds(0.36f);
		Assert.True(deck.enabled && Mathf.Abs(bridge.transform.position.x - 5.14f) < 0.01f);
		Host.RunSeconds(1.32f);
		Assert.True(end.transform.position == bridge.transform.position);
		Assert.Equal(1f, Vector3.Dot(bridge.transform.forward, -end.transform.forward), 3);
		// 0.04 s later the bridge is expected back at the start's origin. Turning the player
		// around then hides the deck by the next frame.
		Host.RunSeconds(0.04f);
		Assert.Equal(Vector3.zero, bridge.transform.position);
		player.transform.rotation = Quaternion.AngleAxis(180f, Vector3.up);
		Host.Frame();
		Assert.False(deck.enabled);

		BoatParticles spray = new GameObject("Spray").AddComponent<BoatParticles>();
		spray.particlesLeft = new GameObject("Left").AddComponent<ParticleSystem>();
		spray.particlesRight = new GameObject("Right").AddComponent<ParticleSystem>();
		spray.maxParticles = 40;
		Host.Frame();
		// With the last two values at 0.5, a first value of 0.25 is expected to play only the left
		// spray, capped at 30 of the 40 particles. A first value of 0.75 plays only the right
		// spray, and 0.5 plays neither.
		Messenger<float, float, float>.Broadcast("TurnEngineParticles", 0.25f, 0.5f, 0.5f);
		Assert.Equal(30, spray.particlesLeft.maxParticles);
		Assert.True(spray.particlesLeft.isPlaying && !spray.particlesRight.isPlaying);
		Messenger<float, float, float>.Broadcast("TurnEngineParticles", 0.75f, 0.5f, 0.5f);
		Assert.True(!spray.particlesLeft.isPlaying && spray.particlesRight.isPlaying);
		Messenger<float, float, float>.Broadcast("TurnEngineParticles", 0.5f, 0.5f, 0.5f);
		Assert.False(spray.particlesLeft.isPlaying || spray.particlesRight.isPlaying);
		// Once the spray is destroyed, the broadcast no longer reaches it, so the left system
		// stays stopped. DONT_REQUIRE_LISTENER keeps that broadcast from reporting the missing
		// listener.
		Object.Destroy(spray.gameObject);
		Host.Frame();
		Messenger<float, float, float>.Broadcast("TurnEngineParticles", 0.25f, 0.5f, 0.5f, MessengerMode.DONT_REQUIRE_LISTENER);
		Assert.False(spray.particlesLeft.isPlaying);

		GameObject airboat = new GameObject("Airboat");
		Rigidbody body = airboat.AddComponent<Rigidbody>();
		PhysicsBoat boat = airboat.AddComponent<PhysicsBoat>();
		ParticleSystem wake = new GameObject("Wake").AddComponent<ParticleSystem>();
		wake.Stop();
		airboat.AddComponent<PlayParticles>().particles = new[] { wake };
		// The wake is expected to stay off at speed 15, and at 16 while Jump is set. It starts at
		// 16 once Jump is cleared.
		body.velocity = new Vector3(0f, 0f, 15f);
		Host.RunSeconds(1.1f);
		Assert.False(wake.isPlaying);
		body.velocity = new Vector3(0f, 0f, 16f);
		boat.Jump = true;
		Host.RunSeconds(1f);
		Assert.False(wake.isPlaying);
		boat.Jump = false;
		Host.RunSeconds(1f);
		Assert.True(wake.isPlaying);
	}

	/// <summary>
	/// The City's or the Arctic's harbour: the main camera with its zoom and rotation, a button under the UI
	/// root's controls, the bounding area, and the trip with its resting boat and both rides on 20-long tracks.
	/// </summary>
	private static void BuildHarbour(string target)
	{
		GameObject camera = Tagged("Camera", "MainCamera", new Vector3(0f, 50f, 0f));
		camera.AddComponent<Camera>();
		camera.AddComponent<CameraZoom>().targetZoom = 3f;
		camera.AddComponent<TopDownRotateCamera>();
		GameObject ui = Tagged("UI Root", "UIRoot", Vector3.zero);
		ui.AddComponent<UIControls>();
		Child(ui, "Jobs").AddComponent<UIButton>();
		new GameObject("Bounds").AddComponent<TopDownBoundingArea>();
		ArcticTransition trip = new GameObject("ArcticTransition").AddComponent<ArcticTransition>();
		trip.level = target;
		trip.boat = Child(trip.gameObject, "Boat");
		// The in ride's runner sits under "Animation/Boat/BoatRunner" and the out ride's under
		// "Boat/BoatRunner". Only the in ride gets a CameraPosition, at (5, 30, 0), where the
		// camera is expected to rest after arriving.
		trip.transitionIn = Ride(Child(trip.gameObject, "In"), "Animation/");
		Child(trip.transitionIn, "CameraPosition").transform.position = new Vector3(5f, 30f, 0f);
		trip.transitionOut = Ride(Child(trip.gameObject, "Out"), "");
	}

	/// <summary>
	/// Each ride's runner gets maxSpeed 10 on a track whose Arc is 20 long. Its SideCamera child is
	/// what the main camera is expected to be parented to while the ride plays.
	/// </summary>
	private static GameObject Ride(GameObject ride, string path)
	{
		GameObject track = Child(ride, "Track");
		Child(track, "Arc").AddComponent<Arc>().length = 20f;
		GameObject runner = Child(ride, path + "Boat/BoatRunner");
		runner.AddComponent<Movement>().maxSpeed = 10f;
		runner.AddComponent<Runner>().track = track.AddComponent<ArcTrack>();
		Child(runner, "SideCamera").transform.localPosition = new Vector3(-3f, 2f, 0f);
		return ride;
	}

	[Fact]
	public void TheBoatTripRidesBetweenTheCityAndTheArctic()
	{
		// Starting in Arctic means City is entered from Arctic. The City harbour, whose trip
		// targets Arctic, is expected to greet that arrival with the in ride.
		LoadScene("Arctic", () => { });
		Host.RegisterScene("City", () => BuildHarbour("Arctic"));
		Host.RegisterScene("Arctic", () => BuildHarbour("City"));
		SingletonBehaviour<SceneManager>.instance.LoadLevel("City");
		Host.RunSeconds(0.5f);
		ArcticTransition trip = Object.FindObjectOfType<ArcticTransition>();
		Transform camera = Camera.main.transform;
		UIButton button = GameObject.Find("Jobs").GetComponent<UIButton>();
		TopDownBoundingArea bounds = GameObject.Find("Bounds").GetComponent<TopDownBoundingArea>();
		TopDownRotateCamera rotate = camera.GetComponent<TopDownRotateCamera>();
		Assert.Equal("City", Application.loadedLevelName);
		// During the in ride the jobs button, bounding area, rotation input and camera, and the
		// resting boat are all off. Zoom target is 0, the camera rides on SideCamera and the fade
		// is midway.
		Assert.False(button.enabled || bounds.enabled || rotate.inputEnabled || rotate.cameraEnabled || trip.boat.activeSelf);
		Assert.Equal(0f, camera.GetComponent<CameraZoom>().targetZoom);
		Assert.Equal("SideCamera", camera.parent.name);
		Assert.InRange(camera.GetComponent<CameraFader>().fade, 0.4f, 0.6f);

		// A trip asked for while one plays is dropped.
		trip.SendMessage("Transitions", ArcticTransition.Transition.Out);
		Host.RunSeconds(6f);
		// After 6 s the in runner has reached its track's end. The camera has been unparented and
		// moved to CameraPosition, the controls and resting boat are back, and both rides are
		// hidden.
		Assert.True(trip.transitionIn.GetComponentsInChildren<Runner>(true)[0].endOfTrack);
		Assert.True(camera.parent == null && camera.position == new Vector3(5f, 30f, 0f));
		Assert.True(button.enabled && bounds.enabled && rotate.inputEnabled && rotate.cameraEnabled && trip.boat.activeSelf);
		Assert.False(trip.transitionIn.activeSelf || trip.transitionOut.activeSelf);
		Assert.Equal("City", Application.loadedLevelName);

		// Nothing in the game asks for the way out; the trip's own message starts it.
		trip.SendMessage("Transitions", ArcticTransition.Transition.Out);
		Host.RunSeconds(4f);
		Assert.True(trip.transitionOut.activeSelf && !trip.boat.activeSelf && !button.enabled);
		Assert.False(camera.GetComponent<CameraZoom>().enabled || rotate.enabled);
		Assert.Equal("SideCamera", camera.parent.name);
		// A further 4.5 s finishes the out ride and loads the trip's level, Arctic, with City
		// recorded as previous. Arctic's own trip then hides its resting boat, as City's did on
		// arrival.
		Host.RunSeconds(4.5f);
		Assert.Equal("Arctic", Application.loadedLevelName);
		Assert.Equal("City", SingletonBehaviour<SceneManager>.instance.previousLevel);
		Assert.False(Object.FindObjectOfType<ArcticTransition>().boat.activeSelf);

		// Any other arrival shows the resting boat and leaves the camera be.
		SingletonBehaviour<SceneManager>.instance.LoadLevel("Arctic");
		Host.RunSeconds(1f);
		trip = Object.FindObjectOfType<ArcticTransition>();
		Assert.True(trip.boat.activeSelf && !trip.transitionIn.activeSelf);
		Assert.Null(Camera.main.transform.parent);
		Assert.True(GameObject.Find("Jobs").GetComponent<UIButton>().enabled);
	}
}
