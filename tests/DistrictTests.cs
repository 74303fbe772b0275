/*
 * Builds a city scene by hand over a save prepared in the first scene, then checks how buying,
 * saved unlocks, lot ids, prices and grey or coloured materials play out. The scene holds the
 * controllers, the factories and districts made of lots, roads, a building and a buy UI. Boot runs
 * first so the user object and its save exist when the city loads. City then waits three frames so
 * startup has run before any check. Materials are plain named objects, so the checks compare them
 * by reference.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class DistrictTests : GameTest
{
	/// <summary>
	/// Fixed material objects shared by Building and BuildingVisual; Assert.Same on them tells
	/// which one a renderer ended up with.
	/// </summary>
	private readonly Material m_color = Mat("Bank"), m_grey = Mat("Bank_grayscale"), m_studs = Mat("Studs"), m_greyStuds = Mat("Studs_grayscale");
	/// <summary>
	/// Counts the districts made so far; each new road is placed 100 units further along x.
	/// </summary>
	private int m_districts;

	private static Material Mat(string name) { return new Material("") { name = name }; }

	private static GameObject Child(GameObject parent, string name, params Type[] components)
	{
		GameObject go = new GameObject(name, components);
		go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>The first scene's persistent objects; the save holds the studs and what save sets.</summary>
	private void Boot(int studs, Action<User> save = null)
	{
		LoadScene("Preloader", () =>
		{
			new GameObject("VehiclePartController").AddComponent<VehiclePartController>();
			new GameObject("User").AddComponent<User>();
		});
		// Studs and the completed tutorial stage are set before Save, so a later restart reads
		// them from disk; whatever save changes is written in the same Save.
		User.instance.AddStuds(studs);
		User.instance.SetTutorialStage(TutorialStage.Completed);
		if (save != null) save(User.instance);
		User.instance.Save();
	}

	/// <summary>A district as the city scene holds it: three lots, an event spawn, a part spawn and a police job under its
	/// active root, a road, a coloured building, and its UI with the buy button and the price label.</summary>
	private Neighborhood District(string id)
	{
		GameObject root = new GameObject(id);
		Neighborhood district = root.AddComponent<Neighborhood>();
		district.neighborhoodId = id;
		district.nbVehicles = 2;
		district.nbMinifigs = 3;
		// The active root carries the lots, spawns and job, and the lock root is its counterpart;
		// the tests expect exactly one of the two to be active.
		GameObject active = district.activeRoot = Child(root, "Active");
		for (int i = 0; i < 3; i++) Child(active, "Lot", typeof(BuildingLot));
		district.events = new[] { Child(active, "Event", typeof(CityEventSpawn)).GetComponent<CityEventSpawn>() };
		Child(active, "PartSpawn", typeof(VehiclePartSpawn)).transform.position = new Vector3(0, 5, 0);
		GameObject job = Child(active, "PoliceJob");
		// The job starts inactive, and buying the district is expected to turn it on through the
		// dispatcher entry.
		job.SetActive(false);
		root.AddComponent<JobDispatcher>().jobs = new[] { new JobDispatcher.Entry { type = JobType.Police, launcher = job } };
		district.lockRoot = Child(root, "Locked");
		GameObject road = Child(root, "Road", typeof(Road));
		// Pre-increment gives the first district x = 100 and the second 200, so AgentsOn never
		// counts agents on another district's road.
		road.transform.position = new Vector3(100 * ++m_districts, 0, 0);
		district.roads = new[] { road.GetComponent<Road>() };
		district.buildings = Child(root, "Buildings", typeof(NeighborhoodBuildings));
		Building(district.buildings);
		GameObject ui = Child(root, "UI", typeof(UINeighborhood));
		ui.GetComponent<UINeighborhood>().unlockButton = Child(ui, "Buy", typeof(UIButton)).GetComponent<UIButton>();
		Child(ui, "Cost", typeof(UILabel), typeof(UINeighborhoodCost));
		// The nested names form the path NC01/UI/UILocked/Unlockable/LiteVersion, which the buying
		// test finds and expects disabled.
		Child(Child(Child(ui, "UILocked"), "Unlockable"), "LiteVersion", typeof(UISprite));
		return district;
	}

	private void Building(GameObject parent)
	{
		// Look finds the two renderers by these names; the asserts expect the mesh to take the
		// building's materials and the studs renderer the BuildingVisual studs materials.
		GameObject bank = Child(parent, "Bank", typeof(GenericBuilding));
		bank.GetComponent<GenericBuilding>().unlockedMaterial = m_color;
		bank.GetComponent<GenericBuilding>().lockedMaterial = m_grey;
		Child(bank, "Bank_mesh", typeof(MeshRenderer));
		Child(bank, "Bank_studs", typeof(MeshRenderer));
	}

	/// <summary>The city scene: its controllers and factories, then the districts.</summary>
	private Neighborhood[] City(string level, bool parts, params string[] ids)
	{
		Neighborhood[] districts = null;
		LoadScene(level, () =>
		{
			BuildingVisual visual = new GameObject("BuildingVisual").AddComponent<BuildingVisual>();
			visual.unlockedStuds = m_studs;
			visual.lockedStuds = m_greyStuds;
			// Prices are read from the GameData/Neighborhoods text asset in resources.
			new GameObject("NeighborhoodController").AddComponent<NeighborhoodController>().asset = Resources.Load<TextAsset>("GameData/Neighborhoods");
			// The second lot takes this id while the save is in the tutorial's construction stage.
			new GameObject("TutorialController").AddComponent<TutorialController>().buildingIDTutorial = "NC01_2_TUT";
			new GameObject("VehicleFactory").AddComponent<VehicleFactory>().prefabs =
				"SedanCar Taxi DeliveryTruck PoliceCar FireTruck RaceCar Bulldozer RocketTransporter".Split(' ').Select(n => new GameObject(n)).ToArray();
			new GameObject("AgentFactory").AddComponent<AgentFactory>().pedestrians = new[] { new GameObject("Minifig") };
			new GameObject("CityAudio").AddComponent<CityAudio>();
			new GameObject("CityEventController").AddComponent<CityEventController>().prefabs = new[] { new GameObject("Thief") };
			if (parts)
				new GameObject("VehiclePartDispatcher").AddComponent<VehiclePartDispatcher>().prefabs =
					Enum.GetNames(typeof(VehicleType)).Skip(1).Select(n => new GameObject(n + "Part")).ToArray();
			districts = ids.Select(District).ToArray();
		});
		// Three frames let startup work on the new objects run before the caller checks state.
		Host.RunFrames(3);
		return districts;
	}

	private static int AgentsOn(Neighborhood district)
	{
		Transform road = district.roads[0].transform;
		// Counts every transform sitting exactly on the road's position, except the road itself.
		return Object.FindObjectsOfType<Transform>().Count(t => t != road && t.position == road.position);
	}

	private static UILabel Cost(string id) { return GameObject.Find(id + "/UI/Cost").GetComponent<UILabel>(); }

	private static Material Look(Neighborhood district, string renderer)
	{
		return district.buildings.transform.Find("Bank/" + renderer).GetComponent<MeshRenderer>().sharedMaterial;
	}

	[Fact]
	public void BuyingADistrictPaysItsPriceUnlocksItAndKeepsItInTheSave()
	{
		// 6000 studs against the 5000 price: the label stays white and the purchase leaves 6000 -
		// 5000 = 1000.
		Boot(6000, user => user.SetBuildingType("NC01_1", BuildingType.Bank));
		Neighborhood nc01 = City("City_Mobile", true, "NC01")[0];
		Assert.Equal("5,000$", Cost("NC01").text);
		Assert.Equal(Color.white, Cost("NC01").color);
		Assert.False(GameObject.Find("NC01/UI/UILocked/Unlockable/LiteVersion").GetComponent<UISprite>().enabled);
		Assert.True(nc01.lockRoot.activeSelf && !nc01.activeRoot.activeSelf);

		// Console output is captured so the test can check that no message went to a missing
		// receiver.
		string log = Log(() =>
		{
			Click("NC01/UI/Buy");
			Host.RunFrames(3);
		});

		Assert.DoesNotContain("has no receiver", log);
		Assert.Equal(1000, User.instance.GetStuds());
		Assert.True(Object.FindObjectOfType<CityAudio>().GetComponent<AudioSource>().isPlaying);
		Assert.True(nc01.unlocked && nc01.activeRoot.activeSelf && !nc01.lockRoot.activeSelf);
		Assert.Null(GameObject.Find("NC01/UI"));
		BuildingLot lot = nc01.GetBuildingLot("NC01_1");
		Assert.True(lot.enabled);
		Assert.Equal(BuildingType.Bank, lot.buildingType);
		Assert.Equal(1, nc01.GetBuildingCountForType(BuildingType.Bank));
		Assert.All(nc01.roads[0].traffic.Concat(nc01.roads[0].pedestrians), Assert.True);
		// Five agents match the district's 2 vehicles plus 3 minifigs.
		Assert.Equal(5, AgentsOn(nc01));
		Assert.True(Object.FindObjectOfType<VehiclePartDispatcher>().Dispatch());
		Assert.True(NeighborhoodController.instance.IsJobTypeAvailable(JobType.Police));
		// Fire stays unavailable because the district's dispatcher lists only a police job.
		Assert.False(NeighborhoodController.instance.IsJobTypeAvailable(JobType.Fire));
		Assert.True(nc01.activeRoot.transform.Find("PoliceJob").gameObject.activeSelf);
		Assert.Same(m_color, Look(nc01, "Bank_mesh"));
		Assert.Same(m_studs, Look(nc01, "Bank_studs"));
		Assert.Equal(new[] { "Neighborhoods", "Unlocked", "NC01" }, AnalyticsManager.instance.events.Last().Values);

		// A fresh engine over the same data folder shows that the unlock and the 1000 studs were
		// written to the save.
		Host.Restart();
		Boot(0);
		Assert.True(User.instance.GetNeighborhoodUnlocked("NC01"));
		Assert.Equal(1000, User.instance.GetStuds());
	}

	[Fact]
	public void WithTooFewStudsNothingIsBoughtAndNoStudIsSignalled()
	{
		// 4999 is one stud short of the 5000 price, so the label turns red and the click only
		// signals.
		Boot(4999);
		Neighborhood nc01 = City("City_Mobile", false, "NC01")[0];
		Assert.Equal(Color.red, Cost("NC01").color);
		int signals = 0;
		Callback onNoStud = () => signals++;
		// The listener is removed right after the click, so it counts only this click's signals.
		Messenger.AddListener("UI_NoStud", onNoStud);
		Click("NC01/UI/Buy");
		Messenger.RemoveListener("UI_NoStud", onNoStud);

		Assert.Equal(1, signals);
		Assert.Equal(4999, User.instance.GetStuds());
		Assert.False(nc01.unlocked || nc01.activeRoot.activeSelf);
		Assert.NotNull(GameObject.Find("NC01/UI/Buy"));
		Assert.False(User.instance.GetNeighborhoodUnlocked("NC01"));
	}

	[Fact]
	public void SavedDistrictsStartUnlockedOthersGreyAndS01StaysLockedInTheCity()
	{
		// NC02 and S01 are saved unlocked and NC03 is not; in the City level S01 is still expected
		// to stay locked.
		Boot(0, user => { user.SetNeighborhoodUnlocked("NC02", true); user.SetNeighborhoodUnlocked("S01", true); });
		Neighborhood[] districts = City("City", false, "NC02", "NC03", "S01");
		Host.RunFrames(3);

		Assert.True(districts[0].unlocked && districts[0].activeRoot.activeSelf && !districts[0].lockRoot.activeSelf);
		Assert.True(CityEventController.instance.AreAllDispatch);
		// The single thief prefab is spawned at the unlocked district's event spawn, and all
		// events count as dispatched.
		Assert.Equal(districts[0].events[0].transform.position, GameObject.Find("Thief(Clone)").transform.position);
		Assert.Equal(5, AgentsOn(districts[0]));
		Assert.Same(m_color, Look(districts[0], "Bank_mesh"));
		// NC03 and S01 both show the locked state: lock root on, no agents, and grey building and
		// studs materials.
		foreach (Neighborhood locked in districts.Skip(1))
		{
			Assert.True(!locked.unlocked && locked.lockRoot.activeSelf && !locked.activeRoot.activeSelf);
			Assert.Equal(0, AgentsOn(locked));
			Assert.Same(m_grey, Look(locked, "Bank_mesh"));
			Assert.Same(m_greyStuds, Look(locked, "Bank_studs"));
		}
	}

	[Theory]
	[InlineData(TutorialStage.Construction, "NC01_2_TUT", 0)]
	[InlineData(TutorialStage.Completed, "NC01_2", 1)]
	public void LotsAreNamedInHierarchyOrderAndCountedByType(TutorialStage stage, string second, int bakeries)
	{
		Boot(0, user =>
		{
			user.SetTutorialStage(stage);
			user.SetNeighborhoodUnlocked("NC01", true);
			foreach (string id in new[] { "NC01_1", "NC01_3" }) user.SetBuildingType(id, BuildingType.Bank);
			foreach (string id in new[] { "NC01_2", "NC01_2_TUT" }) user.SetBuildingType(id, BuildingType.Bakery);
		});
		Neighborhood nc01 = City("City_Mobile", false, "NC01")[0];

		// Ids follow hierarchy order, numbering the three lots made in District 1 to 3 under the
		// district id.
		Assert.Equal(new[] { "NC01_1", second, "NC01_3" }, nc01.GetComponentsInChildren<BuildingLot>().Select(l => l.id));
		Assert.Equal(bakeries, nc01.GetBuildingCountForType(BuildingType.Bakery));
		Assert.Equal(2, nc01.GetBuildingCountForType(BuildingType.Bank));
		// Emptying NC01_1 drops the bank count from 2 to 1 and writes None to the save, yet the
		// empty lot is not counted as type None.
		nc01.GetBuildingLot("NC01_1").SendMessage("CreateEmptyLot");
		Assert.Equal(1, nc01.GetBuildingCountForType(BuildingType.Bank));
		Assert.Equal(0, nc01.GetBuildingCountForType(BuildingType.None));
		Assert.Equal(BuildingType.None, User.instance.GetBuildingType("NC01_1"));
	}

	[Fact]
	public void PricesComeFromThePriceFileAndUnknownDistrictsAreFree()
	{
		// Loading with no asset gives null.
		Assert.Null(NeighborhoodController.Load(null));
		Boot(0);
		Neighborhood[] districts = City("City_Mobile", false, "NC02", "X9");
		Assert.Equal("12,500$", Cost("NC02").text);
		// X9 has no entry in the price file, so it costs 0 and a click unlocks it with no studs.
		Assert.Equal("0$", Cost("X9").text);
		Click("X9/UI/Buy");
		Assert.True(districts[1].unlocked);
		Assert.False(districts[0].unlocked);
	}

	[Fact]
	public void BuildingsAndLandmarksSwapColouredAndGreyMaterials()
	{
		Boot(0);
		// Landmark materials pair a coloured material with its grey one by object; the list also
		// holds a null and a second material with the red roof's name.
		Material roof = Mat("Roof_Red"), greyRoof = Mat("Roof_Red_grayscale");
		MeshRenderer landmark = null, outside = null;
		LoadScene("City_Mobile", () =>
		{
			new GameObject("BuildingVisual").AddComponent<BuildingVisual>().unlockedStuds = m_studs;
			new GameObject("LandmarkMaterials").AddComponent<LandmarkMaterials>().materials = new[] { roof, null, greyRoof, Mat("Roof_Red") };
			GameObject scenery = new GameObject("Scenery");
			Building(Child(scenery, "Buildings", typeof(NeighborhoodBuildings)));
			// This renderer starts grey, and loading the scene with FadeOutsideBuildings leaves it
			// on the coloured material.
			outside = scenery.GetComponentInChildren<MeshRenderer>();
			outside.sharedMaterial = m_grey;
			scenery.AddComponent<FadeOutsideBuildings>();
			GameObject tower = new GameObject("Tower", typeof(LandmarkVisual), typeof(LandmarkTraffic));
			tower.GetComponent<LandmarkTraffic>().type = Vehicle.Type.Fly;
			landmark = Child(tower, "Mesh", typeof(MeshRenderer)).GetComponent<MeshRenderer>();
			landmark.sharedMaterials = new[] { roof, Mat("Glass") };
		});
		Assert.Same(m_color, outside.sharedMaterial);

		GameObject.Find("Tower").BroadcastMessage("SetupBuildings", false);
		Assert.Same(greyRoof, landmark.sharedMaterials[0]);
		// The glass slot has no pair, and after either call it holds an instance copy named with
		// the Instance suffix.
		Assert.Equal("Glass (Instance)", landmark.sharedMaterials[1].name);
		GameObject.Find("Tower").BroadcastMessage("SetupBuildings", true);
		Assert.Same(roof, landmark.sharedMaterials[0]);
		Assert.Equal("Glass (Instance)", landmark.sharedMaterials[1].name);

		Vehicle.Type traffic = Vehicle.Type.Land;
		Callback<Vehicle.Type> onTraffic = type => traffic = type;
		Messenger<Vehicle.Type>.AddListener("TrafficSpawner", onTraffic);
		// The landmark announces its traffic type through the messenger, and the listener records
		// Fly in place of the Land default.
		GameObject.Find("Tower").SendMessage("DispatchTraffic");
		Messenger<Vehicle.Type>.RemoveListener("TrafficSpawner", onTraffic);
		Assert.Equal(Vehicle.Type.Fly, traffic);
	}
}
