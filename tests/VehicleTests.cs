/*
 * Tests the vehicle catalogue kept by VehiclePartController, covering parts, unlocks and
 * categories, and saved through User. It also tests the scene objects that use the catalogue:
 * VehicleFactory building vehicles from prefabs, VehiclePartDispatcher placing collectible parts
 * at spawns, and the garage zoom. Start loads a City scene holding the controller and User.
 * Factory and City call Start and then load their own scene, so they build on the catalogue's
 * current state. Host.Restart followed by Start shows what the save kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class VehicleTests : GameTest
{
	/// <summary>A start of the game: the persistent VehiclePartController and User, as the first scene holds them.</summary>
	private VehiclePartController Start(UserSaveFormat format = UserSaveFormat.Prefs)
	{
		LoadScene("City", () =>
		{
			new GameObject("VehiclePartController").AddComponent<VehiclePartController>();
			new GameObject("User").AddComponent<User>().format = format;
		});
		return VehiclePartController.instance;
	}

	private static VehicleCategory Category(VehicleType type)
	{
		// The category list is indexed by the VehicleType's integer value.
		return VehiclePartController.instance.GetVehicleCategories()[(int)type];
	}

	private static GameObject Prefab(string name, params string[] children)
	{
		GameObject prefab = new GameObject(name);
		foreach (string child in children) new GameObject(child).transform.parent = prefab.transform;
		return prefab;
	}

	private static GameObject Rail(string name, TrainType kinds)
	{
		// Rail prefabs carry a driver child and a TrainsTemplate whose flags list the train kinds
		// they serve.
		GameObject prefab = Prefab(name, "driver");
		prefab.AddComponent<TrainsTemplate>().type = kinds;
		return prefab;
	}

	/// <summary>A scene with a VehicleFactory holding prefabs of some of the catalogue's vehicles.</summary>
	private VehicleFactory Factory()
	{
		Start();
		LoadScene("Plaza", () =>
		{
			GameObject trailer = Prefab("CarTrailer");
			trailer.AddComponent<LandTrailerTemplate>().type = LandTrailerType.Vehicle_A;
			// Road, water, trailer and rail prefabs together, plus one null entry.
			new GameObject("VehicleFactory").AddComponent<VehicleFactory>().prefabs = new[]
			{
				Prefab("PoliceCar", "driver", "prisoner", "siren"), Prefab("PoliceBike", "driver"), Prefab("SedanCar", "driver"),
				Prefab("Taxi"), Prefab("SailBoat"), trailer, null,
				Rail("PassengerLocomotive", TrainType.Passenger_A | TrainType.Passenger_B),
				Rail("PassengerCar", TrainType.Passenger_A), Rail("PassengerEndCar", TrainType.Passenger_A),
				Rail("FreightLocomotive", TrainType.Freigth_A)
			};
		});
		return VehicleFactory.instance;
	}

	private static string[] Names(GameObject[] vehicles)
	{
		// Sorting the names makes the assertions independent of creation order.
		return vehicles.Select(v => v.name).OrderBy(n => n).ToArray();
	}

	[Theory]
	[InlineData(UserSaveFormat.Prefs)]
	[InlineData(UserSaveFormat.Json)]
	public void PartsAndWinsUnlockVehiclesThatANewStartKeeps(UserSaveFormat format)
	{
		// At a fresh start PoliceCar is unlocked and PoliceBike needs 5 parts.
		VehiclePartController parts = Start(format);
		Assert.True(parts.IsUnlocked("PoliceCar"));
		Assert.False(parts.IsUnlocked("PoliceBike"));
		Assert.Equal(5, parts.GetVehicleParts("PoliceBike"));

		// 4 of the 5 parts leave PoliceBike locked, and so does a lost Raid.
		parts.CollectVehiclePart(VehicleType.Police, 4);
		Assert.False(parts.IsUnlocked("PoliceBike"));
		Messenger<JobType, bool>.Broadcast("CompleteMinigame", JobType.Raid, false);
		Assert.False(parts.IsUnlocked("PoliceBike"));
		// A won Raid pays the fifth Police part, which unlocks PoliceBike; the Police count reads
		// 5 after the restart.
		Messenger<JobType, bool>.Broadcast("CompleteMinigame", JobType.Raid, true);
		Assert.True(parts.IsUnlocked("PoliceBike"));
		Assert.True(Category(VehicleType.Police).vehicles[1].reward);
		// current moves on to PoliceHelicopter, which stays locked.
		Assert.Equal("PoliceHelicopter", Category(VehicleType.Police).current);
		// Index 2 names the _b variant, which is unlocked and recorded as lastVehicleUnlocked;
		// FireTruck_a stays locked.
		parts.UnlockVehicle("FireTruck", 2);
		Assert.Equal("FireTruck_b", User.instance.lastVehicleUnlocked);
		User.instance.Save();

		Host.Restart();
		parts = Start(format);
		Assert.True(parts.IsUnlocked("PoliceBike"));
		Assert.False(parts.IsUnlocked("PoliceHelicopter"));
		Assert.True(parts.IsUnlocked("FireTruck_b"));
		Assert.False(parts.IsUnlocked("FireTruck_a"));
		Assert.Equal(5, Category(VehicleType.Police).count);
	}

	[Fact]
	public void AWinRewardsThePartsOfTheDifficultyItWasPlayedAt()
	{
		VehiclePartController parts = Start();
		// The current job and difficulty set the reward. A Fire win at difficulty 1 gives 2 parts,
		// while a CoastGuard win, which is not the current job, gives 1.
		User.instance.CurrentJobType = JobType.Fire;
		User.instance.SetCurrentDifficulty(1);
		Messenger<JobType, bool>.Broadcast("CompleteMinigame", JobType.Fire, true);
		Messenger<JobType, bool>.Broadcast("CompleteMinigame", JobType.CoastGuard, true);

		Assert.Equal(2, Category(VehicleType.Fire).count);
		Assert.Equal(1, Category(VehicleType.CoastGuard).count);
	}

	[Fact]
	public void UnlockingLockingAndAResetLeaveTheCatalogueConsistent()
	{
		VehiclePartController parts = Start();
		// Unlocking everything covers both base vehicles and variants such as PoliceCar_a.
		parts.UnlockedAllVehicles();
		Assert.True(parts.IsUnlocked("PoliceTruck"));
		Assert.True(parts.IsUnlocked("PoliceCar_a"));
		// Locking PoliceTruck leaves it as lastVehicleUnlocked.
		parts.LockVehicle("PoliceTruck");
		Assert.False(parts.IsUnlocked("PoliceTruck"));
		Assert.Equal("PoliceTruck", User.instance.lastVehicleUnlocked);
		// LockAllVehicles relocks the base vehicles, even the starting PoliceCar, but leaves the
		// variants unlocked.
		parts.LockAllVehicles();
		Assert.False(parts.IsUnlocked("PoliceCar"));
		Assert.True(parts.IsUnlocked("PoliceCar_a"));
		parts.UnlockVehicle("PoliceTruck");
		Assert.True(parts.IsUnlocked("PoliceTruck"));
		User.instance.Save();

		// A reset returns the catalogue to its first-start state, and a start after a restart
		// agrees.
		LoadScene("Garage", () => new GameObject("Reset").AddComponent<ResetUserOnClick>());
		Click("Reset");
		RunUntilIdle();
		Assert.True(parts.IsUnlocked("PoliceCar"));
		Assert.False(parts.IsUnlocked("PoliceTruck"));
		Assert.False(parts.IsUnlocked("PoliceCar_a"));
		Assert.Equal(5, parts.GetVehicleParts("PoliceBike"));
		Host.Restart();
		Assert.False(Start().IsUnlocked("PoliceTruck"));
	}

	[Fact]
	public void CatalogueAnswersPricesTypesAndDefaults()
	{
		VehiclePartController parts = Start();
		// PoliceCar's variant 1 costs 500 and variant 2 costs 1000. PoliceCar_b with index 0 costs
		// the same as PoliceCar with index 2, and unknown names cost 0.
		Assert.Equal(500, parts.GetCustomizationCost("PoliceCar", 1));
		Assert.Equal(1000, parts.GetCustomizationCost("PoliceCar", 2));
		Assert.Equal(1000, parts.GetCustomizationCost("PoliceCar_b", 0));
		Assert.Equal(0, parts.GetCustomizationCost("Nothing", 1));
		Assert.Equal(0, parts.GetVehicleParts("Nothing"));

		Assert.Equal(VehicleType.GreatVehicle, parts.GetVehicleType(JobType.DragRace));
		// JobType.None falls back to the Police category.
		Assert.Equal(VehicleType.Police, parts.GetVehicleType(JobType.None));
		Assert.Equal(VehicleType.Fire, parts.GetTypeForVehicle("FireTruck_a"));
		Assert.Equal(VehicleType.Police, parts.GetTypeForVehicle("PoliceTruck"));
		// An unknown vehicle name gives -1 as its type.
		Assert.Equal((VehicleType)(-1), parts.GetTypeForVehicle("Nothing"));
		Assert.Equal("RocketTransporter", parts.GetDefaultVehicleForCategory(VehicleType.SPACE));

		// An unknown name counts as generic and as unlocked.
		Assert.True(parts.IsGeneric("Nothing"));
		Assert.False(parts.IsGeneric("PoliceCar_b") || parts.IsGeneric("PoliceTruck"));
		Assert.True(parts.IsUnlocked("Nothing"));
	}

	[Fact]
	public void RandomPartsGoOnlyToUnfinishedCategoriesThatAllowThem()
	{
		VehiclePartController parts = Start();
		// Fills every category except Swamp, starting from the second enum value.
		for (int i = 1; i < Enum.GetValues(typeof(VehicleType)).Length; i++)
		{
			if ((VehicleType)i != VehicleType.Swamp) parts.CollectVehiclePart((VehicleType)i, 10);
		}
		Assert.False(parts.AllPartsTaken);
		// Swamp is the only unfinished category. With true, the category must also allow city
		// parts, so turning that off leaves none (-1), while the plain call still picks Swamp.
		Assert.Equal(VehicleType.Swamp, parts.GetRandomVehicleType(true));
		Category(VehicleType.Swamp).allowCityPart = false;
		Assert.Equal((VehicleType)(-1), parts.GetRandomVehicleType(true));
		Assert.Equal(VehicleType.Swamp, parts.GetRandomVehicleType());

		parts.CollectVehiclePart(VehicleType.Swamp, 10);
		Assert.True(parts.AllPartsTaken);
		Assert.Equal((VehicleType)(-1), parts.GetRandomVehicleType());
	}

	[Fact]
	public void FactoryCreatesUnlockedVehiclesTrainsAndTrailers()
	{
		VehicleFactory factory = Factory();
		// With false the car is built without its driver and prisoner, which are gone after a
		// frame; the siren stays. The default call keeps the driver.
		GameObject car = factory.Create("PoliceCar", false);
		Host.Frame();
		Assert.Equal("PoliceCar", car.name);
		Assert.Null(car.transform.Find("driver"));
		Assert.Null(car.transform.Find("prisoner"));
		Assert.NotNull(car.transform.Find("siren"));
		Assert.NotNull(factory.Create("PoliceCar").transform.Find("driver"));
		// An unknown name yields null.
		Assert.Null(factory.Create("Nothing"));

		// Only unlocked vehicles are built, so PoliceBike, locked at start, is left out.
		Assert.Equal(new[] { "PoliceCar", "SedanCar", "Taxi" }, Names(factory.CreateEachUnlockedVehicleOneTime(Vehicle.Type.Land)));
		Assert.Equal(new[] { "SailBoat" }, Names(factory.CreateRandom(Vehicle.Type.Water)));
		// Asking for 8 returns the 3 unlocked land vehicles once each: the count is capped by what
		// is available.
		Assert.Equal(new[] { "PoliceCar", "SedanCar", "Taxi" }, Names(factory.CreateRandom(8, Vehicle.Type.Land)));
		// The generic set leaves out PoliceCar, so asking for 3 gives the 2 generic land vehicles.
		Assert.Equal(new[] { "SedanCar", "Taxi" }, Names(factory.CreateGenericRandom(3, Vehicle.Type.Land)));

		// Trains come from locomotives whose flags include the kind asked for. Passenger_B is set
		// only on the passenger locomotive, and a count of 2 gives two copies.
		Assert.Equal(new[] { "PassengerLocomotive" }, Names(factory.CreateTrain(1, Vehicle.Type.Rail, TrainType.Passenger_A)));
		Assert.Equal(new[] { "PassengerLocomotive", "PassengerLocomotive" }, Names(factory.CreateTrain(2, Vehicle.Type.Rail, TrainType.Passenger_B)));
		// The requested Vehicle.Type separates the cars from the end car and the locomotives that
		// share Passenger_A.
		Assert.Equal(new[] { "PassengerCar", "PassengerCar" }, Names(factory.CreateRailTrailers(2, Vehicle.Type.RailTrailer, TrainType.Passenger_A)));
		GameObject[] end = factory.CreateTrainEnd(Vehicle.Type.RailTrailerEnd, TrainType.Passenger_A);
		Assert.Equal(new[] { "PassengerEndCar" }, Names(end));
		// The end car's driver is removed by the next frame.
		Host.Frame();
		Assert.Null(end[0].transform.Find("driver"));
		Assert.Equal(new[] { "CarTrailer", "CarTrailer" }, Names(factory.CreateLandTrailers(2, Vehicle.Type.LandTrailer, LandTrailerType.Vehicle_A)));
	}

	[Fact]
	public void FactoryFollowsUnlocksAndAnswersEmptyKindsWithNothing()
	{
		VehicleFactory factory = Factory();
		// A kind, flag or type with no matching prefab gives an empty array.
		Assert.Empty(factory.CreateRandom(Vehicle.Type.Extra));
		Assert.Empty(factory.CreateRandom(3, Vehicle.Type.Snow));
		Assert.Empty(factory.CreateTrain(2, Vehicle.Type.Rail, TrainType.Freigth_A));
		Assert.Empty(factory.CreateRailTrailers(2, Vehicle.Type.Extra, TrainType.Passenger_A));
		Assert.Empty(factory.CreateLandTrailers(2, Vehicle.Type.LandTrailer, LandTrailerType.Vehicle_B));
		Assert.Empty(factory.CreateLandTrailers(2, Vehicle.Type.Extra, LandTrailerType.Vehicle_A));
		// Builds the named vehicles, repeats included.
		Assert.Equal(new[] { "PoliceCar", "PoliceCar" }, Names(factory.CreateRailTrailersGame(2, new[] { "PoliceCar", "PoliceCar" }, true)));

		// A new scene's factory sees the vehicles unlocked since; in Swamp it leaves out the generic ones.
		VehiclePartController.instance.UnlockVehicle("PoliceBike");
		factory = Factory();
		Assert.Contains("PoliceBike", Names(factory.CreateEachUnlockedVehicleOneTime(Vehicle.Type.Land)));
		// In the Swamp scene SedanCar, a generic vehicle, is left out.
		LoadScene("Swamp", () => new GameObject("VehicleFactory").AddComponent<VehicleFactory>().prefabs = new[] { Prefab("PoliceCar"), Prefab("SedanCar") });
		Assert.Equal(new[] { "PoliceCar" }, Names(VehicleFactory.instance.CreateRandom(Vehicle.Type.Land)));
	}

	/// <summary>The city with three part spawns a district has added, far apart, and the dispatcher's part prefabs.</summary>
	private VehiclePartSpawn[] City(TutorialStage stage)
	{
		Start();
		User.instance.SetTutorialStage(stage);
		VehiclePartSpawn[] spawns = null;
		LoadScene("City", () =>
		{
			VehiclePartDispatcher dispatcher = new GameObject("VehiclePartDispatcher").AddComponent<VehiclePartDispatcher>();
			// One part prefab for each VehicleType after the first, named like "FirePart". Spawned
			// copies end in "Part(Clone)".
			dispatcher.prefabs = Enum.GetNames(typeof(VehicleType)).Skip(1).Select(n => new GameObject(n + "Part")).ToArray();
			// Spawns at x 0, 50 and 200, so a part's x shows which spawn it used.
			spawns = new[] { 0f, 50f, 200f }.Select(x =>
			{
				VehiclePartSpawn spawn = new GameObject("Spawn").AddComponent<VehiclePartSpawn>();
				spawn.transform.position = new Vector3(x, 0f, 0f);
				return spawn;
			}).ToArray();
			dispatcher.AddSpawns(spawns);
		});
		return spawns;
	}

	private static GameObject[] Parts()
	{
		// Instantiated copies carry Unity's "(Clone)" suffix, which is what this search matches.
		return Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(go => go.name.EndsWith("Part(Clone)")).ToArray();
	}

	[Fact]
	public void DispatcherPlacesOnePartAtATimeAwayFromTheLastSpawns()
	{
		City(TutorialStage.Completed);
		// After one frame with the tutorial completed, exactly one part is placed, of a type other
		// than Generic.
		Host.Frame();
		GameObject first = Assert.Single(Parts());
		VehicleType type = (VehicleType)Enum.Parse(typeof(VehicleType), first.name.Replace("Part(Clone)", ""));
		Assert.NotEqual(VehicleType.Generic, type);

		VehiclePartDispatcher dispatcher = Object.FindObjectOfType<VehiclePartDispatcher>();
		List<float> used = new List<float> { first.transform.position.x };
		for (int i = 0; i < 4; i++)
		{
			// Each forced Fire part must avoid the spawns used by the last two parts. With three
			// spawns this fixes the next one: after parts at 0 and 50, it goes to 200.
			Assert.True(dispatcher.Dispatch(VehicleType.Fire));
			GameObject part = Parts().Last();
			Assert.Equal("FirePart(Clone)", part.name);
			Assert.DoesNotContain(part.transform.position.x, used.Skip(used.Count - 2));
			used.Add(part.transform.position.x);
		}
	}

	[Fact]
	public void DispatcherPlacesNothingOnceEveryPartIsTaken()
	{
		// At this stage, with every category full, no part is placed and dispatching fails with or
		// without a type.
		City(TutorialStage.ShowVehicleUnlocked);
		for (int i = 1; i < Enum.GetValues(typeof(VehicleType)).Length; i++)
		{
			VehiclePartController.instance.CollectVehiclePart((VehicleType)i, 10);
		}
		Host.Frame();
		Assert.Empty(Parts());
		Assert.False(Object.FindObjectOfType<VehiclePartDispatcher>().Dispatch());
		Assert.False(Object.FindObjectOfType<VehiclePartDispatcher>().Dispatch(VehicleType.Police));

		City(TutorialStage.Construction);
		Assert.True(Object.FindObjectOfType<VehiclePartDispatcher>().Dispatch(VehicleType.Police));
		// A dispatcher with no spawns or prefabs returns false.
		Assert.False(new GameObject("Empty").AddComponent<VehiclePartDispatcher>().Dispatch(VehicleType.Police));
	}

	private static GameObject Menu(string name)
	{
		// The tween, disabled until the zoom plays it, slides the menu to y -300 over half a
		// second.
		GameObject menu = new GameObject(name);
		TweenPosition tween = menu.AddComponent<TweenPosition>();
		tween.to = new Vector3(0f, -300f, 0f);
		tween.duration = 0.5f;
		tween.enabled = false;
		return menu;
	}

	[Fact]
	public void GarageSelectsAVehicleAndZoomsOntoIt()
	{
		ZoomVehicleMobile zoom = null;
		Camera camera = null;
		UIToggle toggle = null;
		LoadScene("Garage", () =>
		{
			camera = new GameObject("Main Camera").AddComponent<Camera>();
			camera.tag = "MainCamera";
			camera.gameObject.AddComponent<GarageCamera>();
			camera.transform.position = new Vector3(0f, 3f, 12f);
			camera.transform.rotation = Quaternion.Euler(10f, 180f, 0f);

			GameObject platform = new GameObject("Platform");
			platform.AddComponent<GarageCirclePlatform>();
			GameObject vehicle = Prefab("PoliceCar", "body", "shadow");
			vehicle.transform.parent = platform.transform;
			// The body spans y 0 to 1.5 and is 4 long; the shadow is a flat 20 by 20.
			vehicle.transform.Find("body").gameObject.AddComponent<MeshRenderer>().bounds = new Bounds(new Vector3(0f, 0.75f, 0f), new Vector3(2f, 1.5f, 4f));
			vehicle.transform.Find("shadow").gameObject.AddComponent<MeshRenderer>().bounds = new Bounds(Vector3.zero, new Vector3(20f, 0f, 20f));

			zoom = new GameObject("Zoom").AddComponent<ZoomVehicleMobile>();
			zoom.categoriesMenu = Menu("Categories");
			zoom.vehiclesMenu = Menu("Vehicles");
			zoom.pricePopup = Menu("Price");
			zoom.pricePopup.SetActive(false);
			zoom.leftArrow = new GameObject("Left");
			zoom.rightArrow = new GameObject("Right");
			zoom.tutorialButtons = new GameObject("Tutorial");

			GameObject icon = new GameObject("PoliceCarIcon");
			icon.AddComponent<VehicleIcon>().vehicle = "PoliceCar";
			toggle = icon.AddComponent<UIToggle>();
			// Changing the toggle calls VehicleIcon.VehicleSelected.
			toggle.onChange.Add(new EventDelegate(icon.GetComponent<VehicleIcon>(), "VehicleSelected"));
		});

		List<string> heard = new List<string>();
		Callback<UIAudio.Audio> onAudio = a => heard.Add(a.ToString());
		Callback<string> onSelect = v => heard.Add(v);
		Messenger<UIAudio.Audio>.AddListener("UI_Audio", onAudio);
		Messenger<string>.AddListener("SelectVehicle", onSelect);
		// Switching on and then off yields one selection sound and one SelectVehicle, so only
		// switching on selects.
		toggle.value = true;
		toggle.value = false;
		Messenger<UIAudio.Audio>.RemoveListener("UI_Audio", onAudio);
		Messenger<string>.RemoveListener("SelectVehicle", onSelect);
		Assert.Equal(new[] { "GenericSelection", "PoliceCar" }, heard);

		// Saved so that zooming out can be checked against the exact starting position.
		Vector3 home = camera.transform.position;
		// Zooming in hides the arrows and tutorial buttons, slides the categories menu to -300 and
		// leaves the price popup in place.
		Messenger.Broadcast("StartZoomInVehicle");
		Host.RunSeconds(1f);
		Assert.False(zoom.leftArrow.activeSelf || zoom.rightArrow.activeSelf || zoom.tutorialButtons.activeSelf);
		Assert.True(zoom.categoriesMenu.transform.localPosition == new Vector3(0f, -300f, 0f));
		Assert.True(zoom.pricePopup.transform.localPosition == Vector3.zero);
		Vector3 view = camera.transform.position;
		Assert.Equal(0f, view.x, 3);
		// The zoomed camera sits on the car's centre line at the body's top height of 1.5, between
		// 2.5 and 6 in front of it.
		Assert.Equal(1.5f, view.y, 1);
		Assert.InRange(view.z, 2.5f, 6f);
		// The camera ends pitched to 15°, facing the same way, checked by its forward vector
		// within 1e-4.
		Assert.True(Vector3.Distance(camera.transform.rotation * Vector3.forward, Quaternion.Euler(15f, 180f, 0f) * Vector3.forward) < 1e-4f);

		// Zooming out restores the camera exactly and brings back the arrows, the tutorial buttons
		// and the vehicles menu at its home position.
		Messenger.Broadcast("StartZoomOutVehicle");
		Host.RunSeconds(1f);
		Assert.True(camera.transform.position == home);
		Assert.True(zoom.leftArrow.activeSelf && zoom.tutorialButtons.activeSelf);
		Assert.True(zoom.vehiclesMenu.transform.localPosition == Vector3.zero);
	}
}
