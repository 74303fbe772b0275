/*
 * Exercises steering and control switching: joystick and tilt through InputManager, joysticks
 * handing moves to their receivers, the per-job choice between tilt and touch saved in
 * PlayerPrefs, vehicle input components, the intro hold, side buttons, and keyboard driving
 * without reverse. Touch feeds one touch at height 150 and then runs a frame, so each call is one
 * input event plus one update. LoadJob builds a job scene whose pause screen holds the hint slots
 * that Shown and Hint read. The nested Game controller reports whatever JobType its static field
 * holds.
 */
using UnityEngine;
using Xunit;

public class ControlTests : GameTest
{
	private class Game : MinigameController
	{
		/// <summary>
		/// Static so that LoadJob can set it before the scene creates the controller; it keeps its
		/// value across tests.
		/// </summary>
		public static JobType job;
		public override JobType type { get { return job; } }
		/// <summary>
		/// These overrides do nothing, so the controller here neither scores nor tears down.
		/// </summary>
		protected override void Teardown() { }
		protected override void CalculateScore(Scoring scoring, GameTimer timer, bool win) { }
		protected override void CalculateStuds(StudCounter counter, GameTimer timer, bool win) { }
	}

	private static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	private static EasyJoystick Stick(float x)
	{
		EasyJoystick stick = new GameObject("Joystick").AddComponent<EasyJoystick>();
		// Only x varies; y 150 matches the height Touch uses, so touches land level with the stick
		// centre.
		stick.joystickCenter = new Vector2(x, 150f);
		return stick;
	}

	private static void Touch(float x, TouchPhase phase, int finger = 1)
	{
		Host.Touch(new Touch(finger, new Vector2(x, 150f), phase));
		Host.Frame();
	}

	private static T Vehicle<T>(float yaw = 0f) where T : Component
	{
		GameObject go = new GameObject("Vehicle");
		go.transform.rotation = Quaternion.Euler(0f, yaw, 0f);
		return go.AddComponent<T>();
	}

	private static float Steering(Component c) { return c.GetComponent<PhysicsVehicle>().steering; }

	[Fact]
	public void InputManagerSteersByJoystickMoveElseByTilt()
	{
		GameObject input = new GameObject("Input");
		input.AddComponent<Accelerometer>();
		InputManager manager = input.AddComponent<InputManager>();
		manager.useAccelerometer = true;
		Stick(150f).gameObject.AddComponent<JoystickManager>();
		// A tilt of 0.06 on x reads as 0.2 horizontal while the stick is untouched.
		Host.Tilt(new Vector3(0.06f, 0f, -1f));
		Host.Frame();
		Assert.Equal(0.2f, manager.GetHorizontalInput(), 3);
		// The stick is centred at 150. A touch at 225 reads 0.75 and one at 100 reads -0.5,
		// matching the offset divided by 100. Ending the touch returns to the tilt value.
		Touch(225f, TouchPhase.Began);
		Assert.Equal(0.75f, manager.GetHorizontalInput(), 3);
		Touch(100f, TouchPhase.Moved);
		Assert.Equal(-0.5f, manager.GetHorizontalInput(), 3);
		Touch(100f, TouchPhase.Ended);
		Assert.Equal(0.2f, manager.GetHorizontalInput(), 3);

		// Press and click each set their flag, and release clears both.
		manager.OnButtonPress();
		manager.OnButtonClick();
		Assert.True(manager.isPress && manager.isClick);
		manager.OnButtonRelease();
		Assert.False(manager.isPress || manager.isClick);
	}

	[Fact]
	public void JoystickManagersHandMovesToTheirReceivers()
	{
		InputManager manager = new GameObject("Input").AddComponent<InputManager>();
		EasyJoystick drive = Stick(150f);
		drive.gameObject.AddComponent<JoystickManager>();
		JoystickConfig config = drive.gameObject.AddComponent<JoystickConfig>();
		config.clampXMax = 4f;
		WaterControls hose = new GameObject("Hose").AddComponent<WaterControls>();
		Stick(1000f).gameObject.AddComponent<FirefighterJoystickManager>();
		// Touch 1 is 50 above the drive stick's centre and touch 2 is 50 left of the hose stick at
		// 1000. They give vertical 0.5 and hose aim -0.5, each handed to its own receiver.
		Host.Touch(new Touch(1, new Vector2(150f, 200f), TouchPhase.Began), new Touch(2, new Vector2(950f, 150f), TouchPhase.Began));
		Host.Frame();
		Assert.Equal(0.5f, manager.GetVerticalInput(), 3);
		Assert.Equal(-0.5f, hose.aim.x, 3);
		// JoystickConfig copies its clampXMax onto the stick.
		Assert.Equal(4f, drive.clampXMax);
		// With no touches left, the hose aim goes back to 0.
		Host.Touch();
		Host.Frame();
		Assert.Equal(0f, hose.aim.x);
	}

	/// <summary>A job's scene: its controller, the control toggle, the pause screen's hints and the atlases.</summary>
	private void LoadJob(string level, JobType job)
	{
		Game.job = job;
		LoadScene(level, () =>
		{
			new GameObject("Atlases").AddComponent<SwapAtlases>();
			new GameObject("Controller").AddComponent<Game>();
			GameObject input = new GameObject("Input");
			input.AddComponent<Accelerometer>();
			input.AddComponent<InputManager>();
			new GameObject("Controls").AddComponent<ControlSettings>();
			GameObject pause = new GameObject("Pause");
			ShowPauseMenuImage hints = pause.AddComponent<ShowPauseMenuImage>();
			hints.touchTutorial = Child(pause, "Touch");
			hints.accelTutorial = Child(pause, "Accel");
			hints.info = Child(pause, "InfoSlot");
			hints.bonus = Child(pause, "BonusSlot");
			hints.controlButton = Child(pause, "Toggle");
			Child(hints.touchTutorial, "TouchControllImage").AddComponent<UISprite>();
			Child(hints.accelTutorial, "AccelerometerImage").AddComponent<UISprite>();
			Child(hints.info, "Info").AddComponent<UISprite>();
			Child(hints.bonus, "bonus").AddComponent<UISprite>();
		});
	}

	private static bool Shown(string name) { return GameObject.Find("Pause").transform.Find(name).gameObject.activeSelf; }

	private static UISprite Hint(string path) { return GameObject.Find("Pause").transform.Find(path).GetComponent<UISprite>(); }

	[Fact]
	public void TheControlChoiceIsSavedPerJobAndSwapsTheVehiclesControls()
	{
		LoadJob("Chase_Mobile", JobType.Police);
		EasyJoystick stick = Stick(150f);
		InputManager input = GameObject.Find("Input").GetComponent<InputManager>();
		// Disabled so the test can see ApplyControlChanges enable it.
		input.enabled = false;
		SwapControls car = Vehicle<PhysicsVehicleAccelerometerInput>().gameObject.AddComponent<SwapControls>();
		SwapControlsDriveIntro intro = Vehicle<SwapControlsDriveIntro>();
		car.key = intro.key = PlayerPrefSaveKeys.ACCELEROMETER_POLICE;
		// Before any change, tilt is off on the car, yet the pause screen already shows the
		// accelerometer hint with the police sprite and an atlas.
		Host.Frame();
		Accelerometer tilt = car.GetComponent<Accelerometer>(), introTilt = intro.GetComponent<Accelerometer>();
		Assert.False(tilt.enabled);
		Assert.True(Shown("Accel") && !Shown("Touch"));
		Assert.Equal("policeTurnPauseMobile", Hint("Accel/AccelerometerImage").spriteName);
		Assert.NotNull(Hint("Accel/AccelerometerImage").atlas);

		// Applying picks tilt: the accelerometer and the manager come on, the stick goes off, the
		// screen never sleeps, and the intro vehicle stays held.
		Messenger.Broadcast("ApplyControlChanges");
		Assert.True(tilt.enabled && input.enabled && input.useAccelerometer);
		Assert.False(stick.enable);
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		Assert.False(introTilt.enabled || intro.joystick.enabled);

		// Clicking Controls saves 0 under the police key and switches to touch. Pausing then hides
		// the stick and unpausing shows it again.
		Click("Controls");
		Assert.Equal(0, PlayerPrefs.GetInt("ACCELEROMETER_POLICE", 1));
		Assert.True(Shown("Touch") && !Shown("Accel"));
		Assert.False(tilt.enabled || input.useAccelerometer);
		Assert.True(stick.enable);
		Messenger<bool>.Broadcast("PauseMenu", true);
		Assert.False(stick.enable);
		Messenger<bool>.Broadcast("PauseMenu", false);
		Assert.True(stick.enable);

		// A second click saves 1, and the intro vehicle's tilt and joystick come on only after
		// CompleteDriveIntro.
		Click("Controls");
		Messenger.Broadcast("CompleteDriveIntro");
		Assert.Equal(1, PlayerPrefs.GetInt("ACCELEROMETER_POLICE", 0));
		Assert.True(introTilt.enabled && intro.joystick.enabled);

		// Without an input manager the controls still switch.
		Object.DestroyImmediate(input.gameObject);
		Accelerometer bare = Vehicle<PhysicsVehicleAccelerometerInput>().gameObject.AddComponent<SwapControls>().GetComponent<Accelerometer>();
		Host.Frame();
		Messenger.Broadcast("ApplyControlChanges");
		Assert.True(bare.enabled);
	}

	[Fact]
	public void VehicleInputsSteerAndDriveWithTheRoadsAssistance()
	{
		PhysicsVehicleKeyboardInput keys = Vehicle<PhysicsVehicleKeyboardInput>();
		keys.throttle = true;
		PhysicsVehicleAccelerometerInput tilt = Vehicle<PhysicsVehicleAccelerometerInput>();
		PhysicsVehicleAccelerometerInput assisted = Vehicle<PhysicsVehicleAccelerometerInput>();
		assisted.assistance = 0.5f;
		assisted.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
		PhysicBoatAccelerometerInput boat = Vehicle<PhysicBoatAccelerometerInput>();
		PhysicsVehicleVirtualJoystickInput drag = Vehicle<PhysicsVehicleVirtualJoystickInput>();
		GameObject input = new GameObject("Input");
		input.AddComponent<Accelerometer>();
		input.AddComponent<InputManager>().useAccelerometer = true;
		PhysicsMobileSteer mobile = Vehicle<PhysicsMobileSteer>();

		Host.HoldKey(KeyCode.RightArrow);
		Host.HoldKey(KeyCode.UpArrow);
		Host.Tilt(new Vector3(0.6f, 0f, -1f));
		// The drag reads 0 at first touch. After moving 128 to the right it steers 0.5 times the
		// fixed step, one step's worth of change.
		Touch(640f, TouchPhase.Began);
		Assert.Equal(0f, Steering(drag));
		Touch(768f, TouchPhase.Moved);
		Assert.Equal(0.5f * Time.fixedDeltaTime, Steering(drag), 4);
		Host.Tilt(new Vector3(0.15f, 0f, -1f));
		// After eight frames holding right the keyboard steers 0.4, and holding up gives full
		// throttle.
		Host.RunFrames(8);
		Assert.Equal(0.4f, Steering(keys), 3);
		Assert.Equal(1f, keys.GetComponent<PhysicsVehicle>().throttle);
		Host.RunFrames(60);
		// After sixty frames a tilt of 0.15 gives 0.5 for the plain tilt, boat and mobile inputs.
		// The assisted car, turned 90 degrees with assistance 0.5, settles at -0.25.
		Assert.Equal(0.5f, Steering(tilt), 3);
		Assert.Equal(0.5f * 0.5f - 0.5f, Steering(assisted), 3);
		Assert.Equal(0.5f, boat.Steering, 3);
		Assert.Equal(0.5f, Steering(mobile), 3);
		// Ending the touch drops the drag steering to 0.
		Touch(768f, TouchPhase.Ended);
		Assert.Equal(0f, Steering(drag));
		// A touch gone without an Ended seen by a physics step releases the drag too.
		Touch(768f, TouchPhase.Moved);
		Host.Touch();
		Host.Frame();
		Assert.False(drag.dragging || Steering(drag) != 0f);
	}

	[Fact]
	public void TheIntroHoldsTheVehicleUntilTheDriveIntroEnds()
	{
		GameObject car = new GameObject("Car");
		car.transform.rotation = Quaternion.Euler(0f, 30f, 0f);
		car.AddComponent<Rigidbody>();
		PhysicsVehicleCrash crash = car.AddComponent<PhysicsVehicleCrash>();
		car.AddComponent<Wing>().liftCoefficient = 2f;
		car.AddComponent<PhysicsVehicleIntro>();
		// Adding the intro already sets the wing's lift to -25; the original 2 returns once the
		// drive intro ends.
		Assert.Equal(-25f, car.GetComponent<Wing>().liftCoefficient);
		Messenger.Broadcast("BeginIntro");
		// During the intro the body is kinematic and crash handling is off, and each frame puts
		// the yaw back to its starting 30 degrees.
		Assert.True(car.rigidbody.isKinematic);
		Assert.False(crash.enabled);
		car.transform.rotation = Quaternion.Euler(0f, 80f, 0f);
		Host.Frame();
		Assert.Equal(30f, car.transform.rotation.eulerAngles.y, 2);

		// CompleteIntro frees the body with an x velocity of 5, but crash handling stays off until
		// CompleteDriveIntro.
		Messenger.Broadcast("CompleteIntro");
		Assert.False(car.rigidbody.isKinematic);
		Assert.Equal(5f, car.rigidbody.velocity.x, 3);
		Assert.False(crash.enabled);
		Messenger.Broadcast("CompleteDriveIntro");
		Host.Frame();
		Assert.True(crash.enabled);
		Assert.Equal(2f, car.GetComponent<Wing>().liftCoefficient);
		// The intro component is gone after that frame, so the rotation is no longer held.
		Assert.True(car.GetComponent<PhysicsVehicleIntro>() == null);
		car.transform.rotation = Quaternion.Euler(0f, 80f, 0f);
		Host.Frame();
		Assert.Equal(80f, car.transform.rotation.eulerAngles.y, 2);
	}

	[Fact]
	public void ButtonsShowBySideAndModeAndTheHuntSteersByHalfScreen()
	{
		GameObject side = new GameObject("Side");
		UISprite left = Child(side, "Left").AddComponent<UISprite>(), right = Child(side, "Right").AddComponent<UISprite>();
		left.gameObject.AddComponent<Collider>();
		right.gameObject.AddComponent<Collider>();
		side.AddComponent<SideButtonHandler>();
		GameObject input = new GameObject("Input");
		input.AddComponent<VirtualJoytickTreasureHunter>();
		InputManager manager = input.AddComponent<InputManager>();
		manager.useTouchControls = true;
		GameObject power = new GameObject("Power");
		GameObject button = Child(power, "Button");
		power.AddComponent<UIPowerButton>();

		// A touch at 1000, in the right half of the 1280 screen, steers 1. Left shows at alpha 1
		// with its collider on, Right dims to 0.2, and the power button's child is hidden.
		Touch(1000f, TouchPhase.Moved);
		Assert.Equal(1f, left.alpha);
		Assert.Equal(0.2f, right.alpha);
		Assert.True(left.collider.enabled && !right.collider.enabled);
		Assert.Equal(1f, manager.GetHorizontalInput());
		Assert.False(button.activeSelf);
		// A touch at 100 mirrors this, steering -1 and lighting Right.
		Touch(100f, TouchPhase.Moved);
		Assert.True(right.alpha == 1f && left.alpha == 0.2f && right.collider.enabled);
		Assert.Equal(-1f, manager.GetHorizontalInput());
		// With touch controls off and no touches, steering is 0 and the button shows again.
		manager.useTouchControls = false;
		Host.Touch();
		Host.Frame();
		Assert.Equal(0f, manager.GetHorizontalInput());
		Assert.True(button.activeSelf);
	}

	[Fact]
	public void TouchControlsKeepTouchAndJobsWithoutTiltShowTheirOnlyHint()
	{
		LoadJob("FireFighter", JobType.Fire);
		TouchControls touch = Vehicle<TouchControls>();
		touch.gameObject.AddComponent<SwapControls>();
		EasyJoystick stick = Stick(150f);
		// Only the police key is set, so the final loop can show the click wrote no key.
		PlayerPrefs.SetInt("ACCELEROMETER_POLICE", 0);
		Host.Frame();
		// A job without tilt hides the toggle, the accelerometer hint and the info slot, showing
		// only the touch hint with its fire sprite.
		Assert.False(Shown("Toggle") || Shown("Accel") || Shown("InfoSlot"));
		Assert.True(Shown("Touch"));
		Assert.Equal("firefightingDrag", Hint("Touch/TouchControllImage").spriteName);

		bool applied = false;
		// The listener proves the click still broadcasts ApplyControlChanges; it is removed
		// straight after so it cannot outlive this test.
		Callback apply = () => applied = true;
		Messenger.AddListener("ApplyControlChanges", apply);
		Click("Controls");
		Messenger.RemoveListener("ApplyControlChanges", apply);
		Assert.True(applied && touch.enabled && Object.FindObjectOfType<InputManager>().useTouchControls);
		Assert.False(stick.enable);
		// Every key except police still reads the -1 default, so the choice was not saved for this
		// job.
		foreach (PlayerPrefSaveKeys key in System.Enum.GetValues(typeof(PlayerPrefSaveKeys)))
			Assert.Equal(key == PlayerPrefSaveKeys.ACCELEROMETER_POLICE ? 0 : -1, PlayerPrefs.GetInt(key.ToString(), -1));
	}

	[Fact]
	public void KeyboardWithoutReverseStopsTheVehicleGoingBackwards()
	{
		PhysicsVehicleKeyboardInput keys = Vehicle<PhysicsVehicleKeyboardInput>();
		keys.throttle = true;
		keys.reverse = false;
		// Moving backwards at 3 with down held and no reverse, throttle ends at 0 and the velocity
		// is zeroed, while holding left still steers negative.
		keys.gameObject.AddComponent<Rigidbody>().velocity = new Vector3(0f, 0f, -3f);
		Host.HoldKey(KeyCode.DownArrow);
		Host.HoldKey(KeyCode.LeftArrow);
		Host.Frame();
		Assert.Equal(0f, keys.GetComponent<PhysicsVehicle>().throttle);
		Assert.Equal(Vector3.zero, keys.rigidbody.velocity);
		Assert.True(Steering(keys) < 0f);
		// Disabling the input resets its steering to 0.
		keys.enabled = false;
		Assert.Equal(0f, Steering(keys));
	}
}
