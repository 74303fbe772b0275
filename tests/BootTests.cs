/*
 * Runs each boot-scene loader end to end. Each test builds a Preloader scene with a Play button, a
 * spinner object and one loader component, clicks Play, and then checks the quality settings and
 * the scene that ends up loaded. Boot keeps the spinner in m_spinner so that later asserts can
 * tell whether the loader turned it on. Tests that wait for the expansion file write it into the
 * folder GooglePlayDownloader reports only after the click, so the loader is first seen waiting.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class BootTests : GameTest
{
	/// <summary>
	/// Reassigned by every Boot call; its active state is how the tests see whether the loader is
	/// waiting.
	/// </summary>
	private GameObject m_spinner;

	/// <summary>The first scene: the Play button, the boot object and the spinner it may show.</summary>
	private T Boot<T>() where T : MonoBehaviour
	{
		T boot = null;
		LoadScene("Preloader", () =>
		{
			// Clicking Play sends Preload, which is how every test starts the loader.
			new GameObject("Play").AddComponent<SendMessageOnClick>().message = "Preload";
			m_spinner = new GameObject("SpinningStud");
			boot = new GameObject("Boot").AddComponent<T>();
			// GetField returns null for a loader type with no public spinningStud field, so the ?.
			// skips the assignment instead of throwing.
			typeof(T).GetField("spinningStud")?.SetValue(boot, m_spinner);
		});
		// boot is only set inside the callback, so this is null unless LoadScene runs the callback
		// before returning.
		return boot;
	}

	private string ObbFolder()
	{
		string folder = GooglePlayDownloader.GetExpansionFilePath();
		// CreateDirectory does nothing when the folder already exists, so callers can write the
		// obb file without checking.
		Directory.CreateDirectory(folder);
		return folder;
	}

	[Fact]
	public void CityHubLoaderSetsMediumQualityAndLoadsTheCity()
	{
		Boot<CityHubLoader>();
		Click("Play");
		// By the test's name, level 2 is medium; it comes with 30 fps, no vsync and no
		// antialiasing.
		Assert.Equal(2, QualitySettings.GetQualityLevel());
		Assert.Equal(30, Application.targetFrameRate);
		Assert.Equal(0, QualitySettings.vSyncCount);
		Assert.Equal(0, QualitySettings.antiAliasing);
		RunUntilIdle();
		// loads records every scene in order, so the loader must pass through LoadingMobile on the
		// way to the city.
		Assert.Equal(new[] { "Preloader", "LoadingMobile", "City_Mobile" }, loads);
	}

	[Fact]
	public void CityHubLoaderRatesOldAndroidAndTheGalaxyTabLow()
	{
		CityHubLoader loader = Boot<CityHubLoader>();
		// API 14 alone is enough for Low, before any device model is set.
		Host.operatingSystem = "Android OS 4.0.2 / API-14";
		Assert.Equal(CityHubLoader.DevicePerformance.Low, loader.GetDevicePerformance());
		// With a newer API, only the model string set next can make the click apply quality level
		// 0.
		Host.operatingSystem = "Android OS 4.4.2 / API-19";
		Host.deviceModel = "samsung GT-P5210";
		Click("Play");
		Assert.Equal(0, QualitySettings.GetQualityLevel());
	}

	[Fact]
	public void CityHubLoaderWaitsForTheObb()
	{
		Setting("AppAndroidUseAPKExpansionFiles", "true");
		Boot<CityHubLoader>();
		// Hidden first so that the later assert proves the loader turned it on.
		m_spinner.SetActive(false);
		Click("Play");
		// Two seconds without the file leave the Play button gone, the spinner on and Preloader
		// still loaded.
		Host.RunSeconds(2f);
		Assert.Null(GameObject.Find("Play"));
		Assert.True(m_spinner.activeSelf);
		Assert.Equal("Preloader", Application.loadedLevelName);

		// An empty main.1.game.obb in the expansion folder is enough to end the wait.
		File.WriteAllText(Path.Combine(ObbFolder(), "main.1.game.obb"), "");
		RunUntilIdle();
		Assert.Equal("City_Mobile", Application.loadedLevelName);
	}

	[Fact]
	public void PreLoaderMobileLoadsTheCityAtTheLowestQuality()
	{
		Boot<PreLoaderMobile>();
		Click("Play");
		Assert.Equal(0, QualitySettings.GetQualityLevel());
		RunUntilIdle();
		Assert.Equal("City_Mobile", Application.loadedLevelName);
	}

	[Fact]
	public void GooglePlayPreLoaderLoadsOnlyOnAndroidOnceTheObbIsThere()
	{
		// On iPhone the Google Play loader loads nothing on click, so the scene stays Preloader.
		Host.platform = RuntimePlatform.IPhonePlayer;
		Boot<PreLoaderMobile_GooglePlay>();
		Click("Play");
		RunUntilIdle();
		Assert.Equal("Preloader", Application.loadedLevelName);

		Host.platform = RuntimePlatform.Android;
		// Log captures output from the click and one second of running; FetchOBB in it shows the
		// download path started.
		string log = Log(() => { Click("Play"); Host.RunSeconds(1f); });
		Assert.Contains("FetchOBB", log);
		Assert.True(m_spinner.activeSelf);
		Assert.Null(GameObject.Find("Play"));

		File.WriteAllText(Path.Combine(ObbFolder(), "main.1.game.obb"), "");
		RunUntilIdle();
		Assert.Equal("City_Mobile", Application.loadedLevelName);
	}

	[Fact]
	public void GooglePlayPreLoaderLoadsAtOnceWithTheObbPresent()
	{
		// The file exists before boot, so the click loads at once and never shows the spinner.
		File.WriteAllText(Path.Combine(ObbFolder(), "main.1.game.obb"), "");
		Boot<PreLoaderMobile_GooglePlay>();
		Click("Play");
		Assert.False(m_spinner.activeSelf);
		RunUntilIdle();
		Assert.Equal("City_Mobile", Application.loadedLevelName);
	}

	[Fact]
	public void PreloaderLoadsTheBuildsSceneWithItsBundle()
	{
		// AppGameSceneLoadId chooses both the first scene and its bundle name.
		Setting("AppGameSceneLoadId", "FireFighter");
		Preloader preloader = Boot<Preloader>();
		Assert.Equal("firefigther.unity3d", preloader.BundleName());
		Click("Play");
		RunUntilIdle();
		Assert.Equal("FireFighter", Application.loadedLevelName);

		// An empty id falls back to City and city.unity3d, and an unknown id also gets
		// city.unity3d.
		Setting("AppGameSceneLoadId", "");
		Assert.Equal("City", preloader.FirstSceneName());
		Assert.Equal("city.unity3d", preloader.BundleName());
		Setting("AppGameSceneLoadId", "Unknown");
		Assert.Equal("city.unity3d", preloader.BundleName());
	}
}
