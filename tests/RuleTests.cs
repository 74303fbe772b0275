/*
 * Checks small rules that need no scenes of their own: listener order and removal in Messenger,
 * the report for a required event nobody hears, job types and bundle names taken from level names,
 * platform and device checks read from Host, and the kept SceneManager singleton.
 */
using UnityEngine;
using Xunit;

public class RuleTests : GameTest
{
	[Fact]
	public void MessengerCallsListenersAndReportsARequiredEventNobodyHears()
	{
		string heard = "";
		Callback<int, string> first = (n, s) => heard += n + s;
		Callback<int, string> second = (n, s) => heard += "!";
		Messenger<int, string>.AddListener("Event", first);
		Messenger<int, string>.AddListener("Event", second);
		// Trace: the first broadcast runs both listeners and adds "1a" then "!". Once first is
		// removed, the second broadcast adds only "!", so heard ends as "1a!!".
		Messenger<int, string>.Broadcast("Event", 1, "a");
		Messenger<int, string>.RemoveListener("Event", first);
		Messenger<int, string>.Broadcast("Event", 2, "b");
		Messenger<int, string>.RemoveListener("Event", second);
		Assert.Equal("1a!!", heard);

		// With both listeners removed, a default broadcast is expected to report the unheard
		// event. DONT_REQUIRE_LISTENER on the parameterless Messenger is expected to log nothing.
		Assert.Contains("\"Event\" was broadcast with no listener", Log(() => Messenger<int, string>.Broadcast("Event", 3, "c")));
		Assert.Equal("", Log(() => Messenger.Broadcast("Event", MessengerMode.DONT_REQUIRE_LISTENER)));
	}

	[Fact]
	public void LevelNamesGiveTheirJobAndBundle()
	{
		Assert.Equal(JobType.TreasureHunter, Job.GetTypeFromLevelName("TreasureHunter_Mobile"));
		Assert.Equal(JobType.None, Job.GetTypeFromLevelName("City_Mobile"));
		Assert.Equal("swamppolice.unity3d", AssetBundleController.GetBundleName("SwampPolice"));
		Assert.Equal("city_mobile.unity3d", AssetBundleController.GetBundleName("City_Mobile"));
		Assert.Equal("arctics.unity3d", AssetBundleController.GetBundleName("Arctic"));
		Assert.Equal("", AssetBundleController.GetBundleName(JobType.None));
	}

	[Fact]
	public void AndroidApiIsReadFromTheOperatingSystem()
	{
		Host.operatingSystem = "Android OS 2.3 / unknown";
		// The operating-system string alone gives 0 here. Once the platform is iPhone, the same
		// string gives int.MaxValue.
		Assert.Equal(0, GameController.GetAndroidAPI());
		Host.platform = RuntimePlatform.IPhonePlayer;
		Assert.Equal(int.MaxValue, GameController.GetAndroidAPI());
		Assert.False(GameController.isStandAlone());
		Host.deviceModel = "samsung GT-I9505";
		Assert.True(GameController.IsDeviceSamsungGalaxyS4());
	}

	[Fact]
	public void AKeptSingletonSurvivesLoadsAndItsCopyDestroysItself()
	{
		SceneManager kept = null;
		LoadScene("Preloader", () => kept = new GameObject("SceneManager").AddComponent<SceneManager>());
		// The second Preloader load builds another SceneManager. After one frame only the first
		// one remains, and it is still the instance.
		LoadScene("Preloader", () => new GameObject("SceneManager").AddComponent<SceneManager>());
		Host.Frame();
		Assert.Same(kept, SingletonBehaviour<SceneManager>.instance);
		Assert.Single(Object.FindObjectsOfType<SceneManager>());
	}
}
