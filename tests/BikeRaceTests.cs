using UnityEngine;
using Xunit;

public class BikeRaceTests : GameTest
{
	private static Shifting Bike(string tag, ArcTrack track = null, float offset = 0f)
	{
		GameObject bike = new GameObject(tag);
		bike.tag = tag;
		bike.AddComponent<Movement>();
		if (track != null)
		{
			Runner runner = bike.AddComponent<Runner>();
			runner.track = track;
			runner.offset = offset;
		}
		return bike.AddComponent<Shifting>();
	}

	private static Arc Piece(GameObject track, float length, Vector3 position, float turn)
	{
		GameObject arc = new GameObject("Arc");
		arc.transform.parent = track.transform;
		arc.transform.localPosition = position;
		arc.transform.localRotation = Quaternion.AngleAxis(turn, Vector3.up);
		Arc piece = arc.AddComponent<Arc>();
		piece.length = length;
		return piece;
	}

	/// <summary>A bike that has started (its ease set) and been sent off by Go.</summary>
	private static Shifting Started(string tag)
	{
		Shifting s = Bike(tag);
		Host.Frame();
		s.Go();
		return s;
	}

	/// <summary>Runs until a shift is open at rpm; answers the rating the shift would get.</summary>
	private static Shifting.ShiftingState RunTo(Shifting s, float rpm)
	{
		while (!(s.EnableShift && s.Rpm >= rpm)) Host.Frame();
		return s.State;
	}

	/// <summary>
	/// The race's scene: a 1000-long track, the player's bike with the keys, the rival's with its AI, the
	/// clock, score and controller.
	/// </summary>
	private void LoadRace(float rivalSuccess)
	{
		Host.Reset();
		LoadScene("Race", () =>
		{
			GameObject track = new GameObject("Track");
			Piece(track, 1000f, Vector3.zero, 0f);
			ArcTrack arcTrack = track.AddComponent<ArcTrack>();
			Bike("Player", arcTrack, -2f).gameObject.AddComponent<ShiftingInput>();
			Bike("Enemy", arcTrack, 2f).gameObject.AddComponent<AIShifting>().purcentSuccess = rivalSuccess;
			GameObject score = new GameObject("Score");
			score.AddComponent<Scoring>();
			score.AddComponent<StudCounter>();
			score.AddComponent<GameTimer>().remaining = 60f;
			new GameObject("Controller").AddComponent<BikeShiftingGameController>();
		});
	}

	/// <summary>
	/// Races the player, pressing Space once a gear at its goal rpm or never (the rpm limit shifts),
	/// against the rival. Answers the result "CompleteLevel" carried and the seconds from the finish to it.
	/// </summary>
	private bool Race(bool onTime, float rivalSuccess, out float wait)
	{
		LoadRace(rivalSuccess);
		bool? result = null;
		float finish = 0f, completed = 0f, left = 0f;
		Callback<bool> complete = win => { result = win; completed = Time.time; };
		Messenger<bool>.AddListener("CompleteLevel", complete);
		Shifting player = GameObject.FindWithTag("Player").GetComponent<Shifting>();
		Runner[] runners = Object.FindObjectsOfType<Runner>();
		GameTimer timer = Object.FindObjectOfType<GameTimer>();

		Host.RunSeconds(2.9f);
		Assert.Equal(0, player.Shift);
		Assert.Equal(60f, timer.remaining);
		float pressed = 0;
		while (result == null && Time.time < 60f)
		{
			if (onTime && player.EnableShift && player.Rpm >= player.RPMGoal - 0.2f && pressed != player.Shift)
			{
				Host.PressKey(KeyCode.Space);
				pressed = player.Shift;
			}
			Host.Frame();
			if (finish == 0f && (runners[0].trackDistance >= 1000f || runners[1].trackDistance >= 1000f))
			{
				finish = Time.time;
				left = timer.remaining;
			}
		}
		Messenger<bool>.RemoveListener("CompleteLevel", complete);
		foreach (Runner runner in runners) Assert.True(runner.GetComponent<Shifting>().Shift >= 3);
		Assert.Equal(63f - finish, left, 0);
		Assert.Equal(left, timer.remaining);
		wait = completed - finish;
		return result.Value;
	}

	[Fact]
	public void TheFirstBikeToTheEndOfTheTrackDecidesTheRace()
	{
		float wait;
		Assert.True(Race(true, 0f, out wait));
		Assert.Equal(2f, wait, 1);
		Assert.False(Race(false, 1f, out wait));
		Assert.Equal(2f, wait, 1);

		// Both over the line in one frame: the player is looked at first.
		LoadRace(1f);
		bool? result = null;
		JobType job = JobType.None;
		Callback<bool> complete = win => result = win;
		Callback<JobType, bool> minigame = (type, win) => job = type;
		Messenger<bool>.AddListener("CompleteLevel", complete);
		Messenger<JobType, bool>.AddListener("CompleteMinigame", minigame);
		Host.RunSeconds(3.5f);
		foreach (Runner runner in Object.FindObjectsOfType<Runner>()) runner.trackDistance = 1000f;
		Host.RunSeconds(2.1f);
		Messenger<bool>.RemoveListener("CompleteLevel", complete);
		Messenger<JobType, bool>.RemoveListener("CompleteMinigame", minigame);
		Assert.True(result);
		Assert.Equal(JobType.DragRace, job);
	}

	[Fact]
	public void ShiftsAreRatedByTheirDistanceFromTheGoalRpm()
	{
		Shifting s = Started("Player");
		Assert.Equal(1, (int)s.Shift);

		// Gear 1 (goal 6.5): the window opens a second after the start, right at the goal: Perfect.
		// The clock stops one frame, then runs 5 % faster through the gear.
		Host.RunSeconds(0.9f);
		Assert.False(s.EnableShift);
		Assert.Equal(Shifting.ShiftingState.Perfect, RunTo(s, 6.5f));
		s.GameInput(Shifting.ShiftingActions.Up);
		Assert.Equal(2, (int)s.Shift);
		Assert.False(s.EnableShift);
		Host.Frame();
		Assert.Equal(0f, s.CurrentTime);
		Host.Frame();
		Assert.Equal(Time.fixedDeltaTime * 1.05f, s.CurrentTime, 5);

		// Gear 2 (goal 7.5): half a bounds below: Good.
		Assert.Equal(Shifting.ShiftingState.Good, RunTo(s, 7.05f));
		s.GameInput(Shifting.ShiftingActions.Up);
		Assert.Equal(3, (int)s.Shift);

		// Gear 3 (goal 8): past the goal by 1.1 bounds, in the last zone: Bad, the clock and speed held
		// for badTime (5 over zone 5).
		Assert.Equal(Shifting.ShiftingState.Bad, RunTo(s, 8.55f));
		Assert.Equal(5, s.Zone);
		s.GameInput(Shifting.ShiftingActions.Up);
		float speed = s.Speed;
		Host.RunSeconds(0.96f);
		Assert.True(s.IsOnshift);
		Assert.Equal(0f, s.CurrentTime);
		Assert.Equal(speed, s.Speed);
		Host.RunSeconds(0.1f);
		Assert.False(s.IsOnshift);
		Assert.True(s.Speed > speed);

		// The top gear shifts no further, whatever the rpm.
		Host.RunSeconds(15f);
		s.GameInput(Shifting.ShiftingActions.Up);
		Assert.Equal(4, (int)s.Shift);
		Assert.False(s.EnableShift);
		Assert.Equal(223f, s.Speed);

		// Far past the goal: VeryBad, held for veryBadTime.
		Shifting late = Started("Enemy");
		Assert.Equal(Shifting.ShiftingState.VeryBad, RunTo(late, 7.5f));
		late.GameInput(Shifting.ShiftingActions.Up);
		Host.RunSeconds(1.96f);
		Assert.True(late.IsOnshift);
		Host.RunSeconds(0.1f);
		Assert.False(late.IsOnshift);
	}

	[Fact]
	public void SpaceTheRpmLimitAndTheRivalsTargetShiftUp()
	{
		Shifting player = Started("Player");
		player.gameObject.AddComponent<ShiftingInput>();
		RunTo(player, 0f);
		Host.PressKey(KeyCode.Space);
		Host.Frame();
		Assert.Equal(1, (int)player.Shift);
		Host.Frame();
		Assert.Equal(2, (int)player.Shift);

		// Left alone, the gear changes in the frame the rpm reaches one below the maximum.
		float last = 0f;
		while (player.Shift == 2)
		{
			last = player.Rpm;
			Host.Frame();
		}
		Assert.True(last < 8f && player.Rpm >= 8f);

		// A rival that always aims well shifts gear 2 between one bounds below the goal and the goal.
		Shifting rival = Started("Enemy");
		rival.gameObject.AddComponent<AIShifting>().purcentSuccess = 1f;
		while (rival.Shift < 2) Host.Frame();
		float goal = rival.RPMGoal;
		while (rival.Shift == 2)
		{
			last = rival.Rpm;
			Host.Frame();
		}
		Assert.InRange(rival.Rpm, goal - rival.bounds, goal + 0.05f);
		Assert.True(last < goal);
	}

	[Fact]
	public void TheDashboardFollowsThePlayersShifting()
	{
		Shifting s = Bike("Player");
		GameObject needle = new GameObject("Needle");
		needle.AddComponent<UIRpmMeter>();
		GameObject lights = new GameObject("Lights");
		UISprite[] sprites = new UISprite[5];
		for (int i = 0; i < 5; i++)
		{
			GameObject light = new GameObject("Light" + i);
			light.transform.parent = lights.transform;
			sprites[i] = light.AddComponent<UISprite>();
		}
		lights.AddComponent<UIShiftingLights>().shifting = s;
		GameObject speed = new GameObject("Speed");
		UILabel label = speed.AddComponent<UILabel>();
		speed.AddComponent<UISpeedDigital>();
		Host.Frame();
		s.Go();

		Host.RunSeconds(0.9f);
		Assert.Equal(new[] { Color.black, Color.black, Color.black, Color.black, Color.black }, System.Array.ConvertAll(sprites, l => l.color));
		RunTo(s, 0f);
		Host.RunFrames(6);
		Assert.Equal(new[] { Color.blue, Color.blue, Color.blue, Color.black, Color.green }, System.Array.ConvertAll(sprites, l => l.color));
		Host.RunSeconds(1.5f);
		Assert.Equal(Color.red, sprites[4].color);

		// Past the gear's first second the needle points at the rpm: 50 degrees at none, -170 at the maximum.
		Quaternion pointer = Quaternion.AngleAxis(s.Rpm / s.MaxRPM * -220f + 50f, Vector3.forward);
		Assert.Equal(pointer.z, needle.transform.localRotation.z, 4);
		Assert.Equal(pointer.w, needle.transform.localRotation.w, 4);
		Assert.Equal(((int)s.Speed).ToString(), label.text);
		Assert.NotEqual("0", label.text);
	}

	[Fact]
	public void ARunnerGoesAlongItsArcsAndStopsAtTheTracksEnd()
	{
		GameObject track = new GameObject("Track");
		Piece(track, 10f, Vector3.zero, 0f);
		Piece(track, 20f, new Vector3(0f, 0f, 10f), 90f);
		ArcTrack arcTrack = track.AddComponent<ArcTrack>();
		Runner runner = Bike("Player", arcTrack, 1f).GetComponent<Runner>();
		runner.GetComponent<Movement>().maxSpeed = 10f;
		Assert.Equal(30f, arcTrack.length);

		Host.RunSeconds(1.5f);
		Assert.Equal(15f, runner.trackDistance, 3);
		Assert.Equal(1, runner.index);
		Assert.Equal(5f, runner.current, 3);
		Assert.Equal(runner.trackDistance, arcTrack.GetDistance(runner.index, runner.current), 3);
		// On the second arc, heading +x, the offset puts it one unit to its right (-z).
		Assert.Equal(5f, runner.transform.position.x, 3);
		Assert.Equal(9f, runner.transform.position.z, 3);

		Host.RunSeconds(2f);
		Assert.True(runner.endOfTrack);
		Assert.Equal(30f, runner.trackDistance);
	}
}
