/*
 * Checks User's save cycle. Start builds a City scene whose User loads the save as it wakes, and
 * Host.Restart between two Starts means the second User sees only what was stored. Saves go to
 * PlayerPrefs under User.DEFAULT_ID or, for the Xml and Json formats, to a file. Remote states
 * pass through LegoAPI.instance.dataState as an envelope that Unwrap opens, and LoadUserState
 * merges them with the local save. Other tests cover stud arithmetic, session fields kept across
 * scenes, the reset and reload buttons, the iOS key move and Serializer's compression.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class UserTests : GameTest
{
	/// <summary>
	/// A no-op kept in a field so that Dispose can remove the same instance it added.
	/// </summary>
	private UserDataDelegate m_keep = data => { };

	public UserTests()
	{
		// VehiclePartController's place: with a listener, User copies its dictionaries in and out of the save.
		User.onWillSave += m_keep;
		User.onDidLoad += m_keep;
	}

	public override void Dispose()
	{
		User.onWillSave -= m_keep;
		User.onDidLoad -= m_keep;
		base.Dispose();
	}

	/// <summary>A start of the game: the scene holding User, which loads the save as it wakes.</summary>
	private User Start(UserSaveFormat format = UserSaveFormat.Prefs)
	{
		// Filled inside the scene builder, which has run by the time LoadScene returns.
		User user = null;
		LoadScene("City", () =>
		{
			user = new GameObject("User").AddComponent<User>();
			user.format = format;
		});
		return user;
	}

	/// <summary>
	/// Bare serialized XML with no envelope. User also reads saves in this form, since several
	/// tests put them straight into PlayerPrefs.
	/// </summary>
	private static string Xml(UserData data) { return Serializer.SerializeObjectToString(data); }

	/// <summary>The UserData inside a compressed envelope.</summary>
	private static UserData Unwrap(string envelope)
	{
		// Opens two layers: the outer string holds UserEncapsulateData, whose Data is compressed
		// text holding the UserData XML.
		return Serializer.DeserializeStringToObject<UserData>(
			Serializer.Decompress(Serializer.DeserializeStringToObject<UserEncapsulateData>(envelope).Data));
	}

	[Theory]
	[InlineData(UserSaveFormat.Prefs)]
	[InlineData(UserSaveFormat.Xml)]
	[InlineData(UserSaveFormat.Json)]
	public void WhatOneStartSavesTheNextLoads(UserSaveFormat format)
	{
		// Each format must round-trip counters, enums, keyed lookups, flags and last-completed
		// names.
		User user = Start(format);
		user.EarnStuds(120);
		user.SetTutorialStage(TutorialStage.Construction);
		user.SetBuildingType("lot1", BuildingType.Bakery);
		user.SetNeighborhoodUnlocked("NC02", true);
		user.SetMinifigUnlocked("pilot", true);
		user.SetPromoUnlocked("CODE", true);
		user.SetPromoActive("CODE", true);
		user.SetLastCompletedJob("job7");
		user.SetLastCompletedLevel("Chase");
		user.Save();

		Host.Restart();
		user = Start(format);
		Assert.Equal(120, user.GetStuds());
		// EarnStuds raises both the current and the lifetime count, and both survive the restart.
		Assert.Equal(120, user.GetLifetimeStuds());
		Assert.Equal(TutorialStage.Construction, user.GetTutorialStage());
		Assert.Equal(BuildingType.Bakery, user.GetBuildingType("lot1"));
		// Keys that were never set read as defaults: HIDDEN for a building, false for a
		// neighborhood.
		Assert.Equal(BuildingType.HIDDEN, user.GetBuildingType("lot2"));
		Assert.True(user.GetNeighborhoodUnlocked("NC02"));
		Assert.False(user.GetNeighborhoodUnlocked("NC03"));
		Assert.True(user.GetMinifigUnlocked("pilot"));
		Assert.True(user.GetPromoUnlocked("CODE"));
		Assert.True(user.GetPromoActive("CODE"));
		Assert.Equal("job7", user.GetLastCompletedJob());
		Assert.Equal("Chase", user.GetLastCompletedLevel());
		// The Prefs format keeps no file; the Xml and Json formats write one at
		// GetPathForUserFile.
		if (format != UserSaveFormat.Prefs) Assert.True(File.Exists(User.GetPathForUserFile(User.DEFAULT_ID, format)));
	}

	[Fact]
	public void ASaveWithOtherSlotCountsIsPaddedOrTrimmed()
	{
		// A save with a different number of slots: three wins and one tutorial flag.
		UserData saved = new UserData { wins = new[] { 4, 5, 6 }, minigameTutorial = new[] { true } };
		saved.customMinifigs = new[] { new CustomMinifigData { parts = { "helmet" } } };
		PlayerPrefs.SetString(User.DEFAULT_ID, Xml(saved));
		User user = Start();
		// Index 2 keeps the saved 6, and slots beyond those saved are padded with 0 or false.
		Assert.Equal(6, user.GetWins(2));
		Assert.Equal(0, user.GetWins(JobType.SPACE.ToIndex()));
		Assert.True(user.GetMinigameTutorialCompleted(JobType.Police));
		Assert.False(user.GetMinigameTutorialCompleted(JobType.SPACE));
		Assert.Equal("helmet", user.GetCustomMinifigs()[0].parts[0]);

		// Forty wins, more than User keeps, stored under another key.
		saved.wins = new int[40];
		PlayerPrefs.SetString("other", Xml(saved));
		// Setting userId to "null" falls back to DEFAULT_ID, and loading another key leaves the id
		// unchanged.
		user.userId = "null";
		Assert.Equal(User.DEFAULT_ID, user.userId);
		user.Load("other", "");
		Assert.Equal(User.DEFAULT_ID, user.userId);
		// The extra wins are cut off. Index 14 is the last valid slot, so the wins array holds 15
		// entries and 15 throws.
		Assert.Equal(0, user.GetWins(14));
		Assert.Throws<System.IndexOutOfRangeException>(() => user.GetWins(15));
	}

	[Fact]
	public void StudsAreAddedRemovedEarnedAndTransferred()
	{
		User user = Start();
		int earned = 0;
		// Totals the amounts announced through EarnStuds broadcasts.
		Callback<int> onEarn = n => earned += n;
		Messenger<int>.AddListener("EarnStuds", onEarn);
		Assert.True(user.EarnStuds(30));
		// A negative amount is refused and not broadcast, so earned stays at 30.
		Assert.False(user.EarnStuds(-5));
		Messenger<int>.RemoveListener("EarnStuds", onEarn);
		Assert.Equal(30, earned);
		Assert.Equal(30, user.GetLifetimeStuds());

		// AddStuds refuses negative amounts, RemoveStuds refuses more than is held, and HasStuds
		// checks for at least the given amount.
		Assert.False(user.AddStuds(-1));
		Assert.False(user.RemoveStuds(80));
		Assert.Equal(30, user.GetStuds());
		Assert.True(user.HasStuds(30));
		Assert.False(user.HasStuds(31));

		LegoAPI.instance.Currency = 10;
		user.TransferStudsToCurrency(-50);
		Assert.Equal(60, LegoAPI.instance.Currency);
		Assert.Equal(0, user.GetStuds());
		// Moves 20 from Currency to studs: Currency goes from 60 to 40 and studs from 0 to 20.
		user.TransferCurrencyToStuds(20);
		Assert.Equal(40, LegoAPI.instance.Currency);
		Assert.Equal(20, user.GetStuds());
		Assert.True(user.RemoveStuds(20));
		// Spending studs leaves lifetime studs at 30.
		Assert.Equal(30, user.GetLifetimeStuds());

		// The 20 studs survive the restart although this test never calls Save.
		Host.Restart();
		Assert.Equal(20, Start().GetStuds());
	}

	[Fact]
	public void SessionProgressIsKeptAcrossScenes()
	{
		User user = Start();
		bool completed = false;
		Callback onComplete = () => completed = true;
		// Setting the Completed stage broadcasts CompleteTutorial.
		Messenger.AddListener("CompleteTutorial", onComplete);
		user.SetTutorialStage(TutorialStage.Completed);
		Messenger.RemoveListener("CompleteTutorial", onComplete);
		Assert.True(completed);

		user.SetCurrentJob("job3");
		user.SetCurrentLevel("Chase");
		user.SetCurrentDifficulty(2);
		// Compares the current level with the last completed one.
		Assert.False(user.CurrentIsEqualToLastLevel());
		user.SetLastCompletedLevel("Chase");
		Assert.True(user.CurrentIsEqualToLastLevel());
		// Completing the current job clears it to an empty string.
		user.SetLastCompletedJob("job3");
		Assert.Equal(string.Empty, user.GetCurrentJob());
		user.SetPromoActive("CODE", true);
		user.SetPromoActive("CODE", false);
		Assert.False(user.GetPromoActive("CODE"));

		// The camera's x and z and its target zoom are saved. On load, y keeps the new camera's
		// 50.
		GameObject camera = new GameObject("CityCamera", typeof(CameraZoom));
		camera.transform.position = new Vector3(10f, 7f, -3f);
		camera.GetComponent<CameraZoom>().targetZoom = 0.75f;
		user.SaveCityCameraPosition(camera);
		// A change of scene keeps the same User instance.
		LoadScene("Garage", () => { });
		Assert.Same(user, SingletonBehaviour<User>.instance);
		LoadScene("City", () => camera = new GameObject("CityCamera", typeof(CameraZoom)));
		camera.transform.position = new Vector3(0f, 50f, 0f);
		user.LoadCityCameraPosition(camera);
		Assert.Equal(new Vector3(10f, 50f, -3f), camera.transform.position);
		Assert.Equal(0.75f, camera.GetComponent<CameraZoom>().targetZoom);
		Assert.Equal("Chase", user.GetCurrentLevel());
		Assert.Equal(2, user.GetCurrentDifficutly());
	}

	[Fact]
	public void RemoteSaveIsHandedOnAndMergedWithTheLocalOne()
	{
		User user = Start();
		user.AddStuds(50);
		// SaveUserState hands a compressed envelope to LegoAPI.dataState; the envelope itself is
		// XML.
		user.SaveUserState();
		string envelope = LegoAPI.instance.dataState;
		Assert.StartsWith("<", envelope);
		Assert.Equal(50, Unwrap(envelope).studs);

		// The local save in PlayerPrefs and the remote state differ on purpose in studs, wins, the
		// pilot unlock and lot1's building.
		UserData local = new UserData { studs = 10, tutorialStage = TutorialStage.Completed, wins = new[] { 3, 1 } };
		local.minifigKeys.Add("pilot"); local.minifigValues.Add(true);
		local.buildingKeys.Add("lot1"); local.buildingValues.Add((int)BuildingType.Bank);
		local.liteVehicles.Add(new LiteVehicleData { name = "truck", unlocked = true });
		local.buildingItemLots.Add(new BuildingItemLotData { lotID = "L1", items = { new BuildingItemData { spotID = "s1", name = "tree" } } });
		PlayerPrefs.SetString(User.DEFAULT_ID, Xml(local));
		UserData remote = new UserData { studs = 40, wins = new[] { 1, 5, 2 } };
		remote.minifigKeys.Add("pilot"); remote.minifigValues.Add(false);
		remote.buildingKeys.Add("lot1"); remote.buildingValues.Add((int)BuildingType.Vet);
		remote.buildingItemLots.Add(new BuildingItemLotData { lotID = "L1", items = { new BuildingItemData { spotID = "s1" } } });

		// Studs come from the remote state, while the stage set only locally stays Completed. For
		// wins each slot keeps the larger value: {3,1} and {1,5,2} give {3,5,2}. An unlock on
		// either side stays unlocked, and the building takes the remote Vet.
		user.LoadUserState(Xml(remote));
		Assert.True(LegoAPI.instance.isStateLoaded);
		Assert.Equal(40, user.GetStuds());
		Assert.Equal(TutorialStage.Completed, user.GetTutorialStage());
		Assert.Equal(new[] { 3, 5, 2 }, new[] { user.GetWins(0), user.GetWins(1), user.GetWins(2) });
		Assert.True(user.GetMinifigUnlocked("pilot"));
		Assert.Equal(BuildingType.Vet, user.GetBuildingType("lot1"));
		// Lite vehicles and building items that exist only locally survive the merge, and the
		// unnamed remote item does not replace "tree".
		user.Save();
		UserData merged = Unwrap(PlayerPrefs.GetString(User.DEFAULT_ID));
		Assert.Equal("truck", merged.liteVehicles[0].name);
		Assert.Equal("tree", merged.buildingItemLots[0].items[0].name);

		// An unreadable remote state logs the player out and leaves the loaded data as it was.
		LegoAPI.instance.isLogged = true;
		user.LoadUserState("not a save");
		Assert.False(LegoAPI.instance.isLogged);
		Assert.Equal(40, user.GetStuds());
	}

	[Fact]
	public void RemoteVehicleUnlocksAndMinifigsMerge()
	{
		User user = Start();
		VehicleCategory Category(bool unlocked, int count) => new VehicleCategory
		{
			count = count,
			vehicles = { new VehicleData { name = "a", unlocked = unlocked, customs = { new VehicleCustom { unlocked = unlocked } } }, new VehicleData { name = "b" } }
		};
		UserData local = new UserData { vehicleCategories = new[] { Category(true, 1) } };
		local.customMinifigs = new[] { new CustomMinifigData { parts = { "cap" } }, new CustomMinifigData() };
		PlayerPrefs.SetString(User.DEFAULT_ID, Xml(local));
		UserData remote = new UserData { vehicleCategories = new[] { Category(false, 0) } };
		remote.customMinifigs = new[] { new CustomMinifigData() };
		// This remote state is a full compressed envelope rather than bare XML, and it is accepted
		// as well.
		user.LoadUserState(Serializer.SerializeObjectToString(new UserEncapsulateData(Serializer.Compress(Xml(remote)))));

		// Custom minifigs keep the local entries: the local "cap" and the local count of two,
		// though the remote state has one.
		Assert.Equal("cap", user.GetCustomMinifigs()[0].parts[0]);
		Assert.Equal(2, user.GetCustomMinifigs().Length);
		user.SaveUserState();
		UserData merged = Unwrap(LegoAPI.instance.dataState);
		VehicleCategory category = merged.vehicleCategories[0];
		// Unlocks from either side stay unlocked, and count keeps the local 1; current becomes
		// "b".
		Assert.True(category.vehicles[0].unlocked);
		Assert.True(category.vehicles[0].customs[0].unlocked);
		Assert.Equal(1, category.count);
		Assert.Equal("b", category.current);
	}

	[Fact]
	public void FirstPlayWritesTheFirstSave()
	{
		User user = Start();
		user.SetPromoUnlocked("CODE", true);
		user.Save();
		// With the local save deleted and first play set, a null remote state makes User write a
		// save of what it holds and clear the flag.
		PlayerPrefs.DeleteKey(User.DEFAULT_ID);
		LegoAPI.instance.isFirstPlay = true;
		user.LoadUserState(null);
		Assert.False(LegoAPI.instance.isFirstPlay);
		Assert.True(PlayerPrefs.HasKey(User.DEFAULT_ID));
		Host.Restart();
		Assert.True(Start().GetPromoUnlocked("CODE"));
	}

	[Fact]
	public void ACachedRemoteStateIsMergedWhenUserWakes()
	{
		// A state already loaded before User exists is merged as User wakes, here giving 77 studs.
		UserData remote = new UserData { studs = 77 };
		LegoAPI.instance.dataState = Xml(remote);
		LegoAPI.instance.isStateLoaded = true;
		Assert.Equal(77, Start().GetStuds());
	}

	[Fact]
	public void ResetUserOnClickPurgesTheSaveAndReloadsTheScene()
	{
		User user = Start();
		user.AddStuds(99);
		user.SetMinifigUnlocked("pilot", true);
		user.Save();
		new GameObject("Reset").AddComponent<ResetUserOnClick>();
		// The click clears unlocks at once. The stud reset, the key deletion and the reload
		// complete only after pending work runs.
		Click("Reset");
		Assert.False(user.GetMinifigUnlocked("pilot"));
		RunUntilIdle();
		Assert.Equal(0, user.GetStuds());
		Assert.False(PlayerPrefs.HasKey(User.DEFAULT_ID));
		// The reload goes through LoadingMobile and back to City.
		Assert.Equal(new[] { "City", "LoadingMobile", "City" }, loads);
	}

	[Fact]
	public void ReloadLevelOnClickRestartsTheJobAndLogsWhereFrom()
	{
		LoadScene("Chase", () =>
		{
			new GameObject("Restart").AddComponent<ReloadLevelOnClick>();
			new GameObject("Pause Menu");
		});
		// The first click, with Pause Menu active, logs a "Pause" event; the second, with the menu
		// inactive, logs "Results". After idle, Chase is loaded again.
		Click("Restart");
		GameObject.Find("Pause Menu").SetActive(false);
		Click("Restart");
		RunUntilIdle();

		Assert.Equal("Chase", SingletonBehaviour<User>.instance.GetCurrentLevel());
		Assert.Equal("Chase", Application.loadedLevelName);
		List<Dictionary<string, string>> events = SingletonBehaviour<AnalyticsManager>.instance.events;
		Assert.Equal(new[] { "Pause", "Results" }, events.ConvertAll(e => e["label"]));
		Assert.Equal("Police", events[0]["category"]);
		Assert.Equal("Restarted", events[0]["action"]);
	}

	[Fact]
	public void UpdateUserKeyOniOSMovesTheDevSave()
	{
		// The save kept under "user_dev" moves to the default key, where the next User finds 5
		// studs.
		PlayerPrefs.SetString("user_dev", Xml(new UserData { studs = 5 }));
		User.UpdateUserKeyOniOS();
		Assert.False(PlayerPrefs.HasKey("user_dev"));
		Assert.Equal(5, Start().GetStuds());
	}

	[Fact]
	public void CompressionRoundTripsAndPassesPlainTextThrough()
	{
		// Long repetitive text, which compression must shrink.
		string text = "<UserData>" + new string('a', 300) + "studs studs studs</UserData>";
		string compressed = Serializer.Compress(text);
		// The compressed output contains no '+'.
		Assert.DoesNotContain("+", compressed);
		Assert.True(compressed.Length < text.Length);
		Assert.Equal(text, Serializer.Decompress(compressed));
		// Input that is not compressed, XML or not, is returned unchanged.
		Assert.Equal("<plain/>", Serializer.Decompress("<plain/>"));
		Assert.Equal("not base64!", Serializer.Decompress("not base64!"));
		// Empty input gives empty output.
		Assert.Equal("", Serializer.Compress(""));
	}
}
