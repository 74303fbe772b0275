/*
 * Drives the scene flow through scenes registered with Host. A click or a LoadLevel call goes
 * through the LoadingMobile screen into the target level and then into an additive SwapAtlases
 * scene. That scene points reference atlases at an HD or SD set chosen by screen height. The
 * loading bar's geometry and TransitionScene's camera fade are checked on their own.
 */
using UnityEngine;
using Xunit;

public class SceneTests : GameTest
{
	/// <summary>The loading screen's scene: UILoading with its labels and the progress bar.</summary>
	private static void BuildLoadingScreen()
	{
		GameObject screen = new GameObject("Loading");
		UILoading loading = screen.AddComponent<UILoading>();
		loading.title = screen.AddComponent<UILabel>();
		loading.status = new GameObject("Status").AddComponent<UILabel>();
		loading.progress = BuildProgressBar(screen);
		new GameObject("Time").AddComponent<UILoadingTime>().label = new GameObject("TimeLabel").AddComponent<UILabel>();
		screen.AddComponent<SceneTransitionController>();
	}

	/// <summary>
	/// Places the bar 200 wide at local x -100, y 5, which SetProgress turns into marker positions.
	/// Only the slider is parented under parent, so GetComponentInChildren finds it; the bar and
	/// marker are reached only through the fields.
	/// </summary>
	private static LoadingProgress BuildProgressBar(GameObject parent)
	{
		GameObject bar = new GameObject("Bar");
		bar.AddComponent<UITexture>().width = 200;
		bar.transform.localPosition = new Vector3(-100f, 5f, 0f);
		GameObject slider = new GameObject("Slider");
		slider.AddComponent<UISlider>();
		slider.transform.parent = parent.transform;
		LoadingProgress progress = parent.AddComponent<LoadingProgress>();
		progress.loadingBar = bar;
		progress.marker = new GameObject("Marker");
		return progress;
	}

	[Fact]
	public void LoadLevelShowsTheLoadingScreenThenSwapsAtlases()
	{
		// The Play button names FireFighter, so its click is expected to load LoadingMobile, then
		// FireFighter, then SwapAtlases, in that order.
		LoadScene("Preloader", () => new GameObject("Play").AddComponent<LoadSceneOnClick>().levelName = "FireFighter");
		Host.RegisterScene("LoadingMobile", BuildLoadingScreen);
		Host.RegisterScene("FireFighter", () => new GameObject("Transition").AddComponent<SceneTransition>());
		Host.RegisterScene("SwapAtlases", () => new GameObject("SwapAtlases").AddComponent<SwapAtlases>());
		bool outro = false;
		Callback onOutro = () => outro = true;
		Messenger.AddListener("BeginOutro", onOutro);

		Click("Play");
		// Three frames in, the loading screen is up with the job's title and the bundle name. The
		// slider sits between 0.9 and 0.99, short of full until the load finishes.
		Host.RunFrames(3);
		UILoading loading = Object.FindObjectOfType<UILoading>();
		Assert.Equal("Fire", loading.title.text);
		Assert.Equal("loading firefigther.unity3d", loading.status.text);
		UISlider slider = loading.GetComponentInChildren<UISlider>();
		float midway = slider.sliderValue;
		Assert.InRange(midway, 0.9f, 0.99f);
		// BeginOutro is expected while the load finishes. Afterwards the loading screen's objects
		// are gone, while the additive SwapAtlases object stays.
		RunUntilIdle();
		Messenger.RemoveListener("BeginOutro", onOutro);

		Assert.Equal(1f, slider.sliderValue);
		Assert.Equal(new[] { "Preloader", "LoadingMobile", "FireFighter", "SwapAtlases" }, loads);
		Assert.Equal("FireFighter", Application.loadedLevelName);
		Assert.Equal("Preloader", SingletonBehaviour<SceneManager>.instance.previousLevel);
		Assert.True(outro);
		Assert.Null(Object.FindObjectOfType<UILoading>());
		Assert.Null(Object.FindObjectOfType<SceneTransitionController>());
		Assert.NotNull(Object.FindObjectOfType<SwapAtlases>());
	}

	[Fact]
	public void LoadSceneOnClickWithoutALevelDoesNothing()
	{
		LoadScene("Preloader", () => new GameObject("Play").AddComponent<LoadSceneOnClick>());
		Click("Play");
		RunUntilIdle();
		Assert.Equal(new[] { "Preloader" }, loads);
	}

	[Fact]
	public void LoadingFromAJobNamesThePreviousLevel()
	{
		LoadScene("Chase", () => { });
		Host.RegisterScene("LoadingMobile", BuildLoadingScreen);
		// Loaded from the Chase scene, the loading title is expected to name Chase, the level
		// being left, rather than Garage.
		SingletonBehaviour<SceneManager>.instance.LoadLevel("Garage", "garage.unity3d", true, false);
		Host.RunFrames(2);
		Assert.Equal("Chase", Object.FindObjectOfType<UILoading>().title.text);
	}

	private SwapAtlases Swap(string level)
	{
		LoadScene(level, () => { });
		Host.RegisterScene("SwapAtlases", () => new GameObject("SwapAtlases").AddComponent<SwapAtlases>());
		// SwapAtlases comes in additively over the level just loaded, and one frame lets it act on
		// that level's atlases.
		Application.LoadLevelAdditive("SwapAtlases");
		Host.Frame();
		return Object.FindObjectOfType<SwapAtlases>();
	}

	private static UIAtlas Atlas(string name) { return Resources.Load("Atlases/ref/" + name + "_ref", typeof(UIAtlas)) as UIAtlas; }

	[Fact]
	public void SwapAtlasesPointsTheScenesAtlasesAtTheHdSet()
	{
		// 1080 is the lowest height expected to pick the HD set with pixelSize 0.5. The next test
		// uses 1079 and expects the SD set with pixelSize 1.
		Host.screenHeight = 1080;
		Swap("City_Mobile");
		UIAtlas cityhub = Atlas("atlas_cityhub");
		Assert.Equal("atlas_cityhub_hd", cityhub.replacement.name);
		Assert.Equal(0.5f, cityhub.pixelSize);
		Assert.Equal("font_white_hd", ((UIFont)Resources.Load("Atlases/ref/font_white_ref", typeof(UIFont))).replacement.name);
		Assert.Null(Atlas("atlas_city").replacement);
	}

	[Fact]
	public void SwapAtlasesPointsAJobsAtlasesAtTheSdSet()
	{
		Host.screenHeight = 1079;
		SwapAtlases swap = Swap("FireFighter");
		Assert.Equal("atlas_fire_sd", Atlas("atlas_fire").replacement.name);
		Assert.Equal(1f, Atlas("atlas_fire").pixelSize);
		Assert.Equal("atlas_minigames_sd", Atlas("atlas_minigames").replacement.name);
		Assert.Same(Atlas("atlas_fire"), swap.GetRefAtlases(JobType.Fire));
		Assert.Null(swap.GetRefAtlases(JobType.Police));
	}

	[Fact]
	public void SwapAtlasesSwapsTheArcticHubLikeTheCity()
	{
		Swap("Arctic");
		Assert.Equal("atlas_city_sd", Atlas("atlas_city").replacement.name);
		Assert.Null(Atlas("atlas_missions").replacement);
	}

	[Fact]
	public void LoadingProgressMovesTheBarToTheClampedRatio()
	{
		LoadingProgress progress = null;
		LoadScene("LoadingMobile", () => progress = BuildProgressBar(new GameObject("Loading")));
		// Worked: the bar is 200 wide at x -100, so 0.5 gives a uvRect width of 0.5. It puts the
		// marker at -100 + 0.5 × 200 = 0, at the bar's y of 5.
		progress.SetProgress(0.5f);
		Assert.Equal(0.5f, progress.loadingBar.GetComponent<UITexture>().uvRect.width);
		Assert.Equal(0f, progress.marker.transform.localPosition.x);
		Assert.Equal(5f, progress.marker.transform.localPosition.y);
		// 3 is clamped to 1, so the slider reads 1 and the marker goes to -100 + 200 = 100.
		// Likewise -1 clamps to 0.
		progress.SetProgress(3f);
		Assert.Equal(1f, progress.GetComponentInChildren<UISlider>().sliderValue);
		Assert.Equal(100f, progress.marker.transform.localPosition.x);
		progress.SetProgress(-1f);
		Assert.Equal(0f, progress.GetComponentInChildren<UISlider>().sliderValue);
	}

	[Fact]
	public void TransitionSceneFadesInThenFadesBackToBlack()
	{
		TransitionScene transition = null;
		LoadScene("Garage", () =>
		{
			GameObject camera = new GameObject("Main Camera", typeof(Camera));
			camera.tag = "MainCamera";
			transition = new GameObject("Transition").AddComponent<TransitionScene>();
		});
		// TransitionScene is expected to give the main camera a CameraFader that starts fully
		// faded at 1. It should reach 0 in about a second and then disable itself.
		CameraFader fader = Camera.main.GetComponent<CameraFader>();
		Assert.Equal(1f, fader.fade);
		Host.RunSeconds(0.5f);
		Assert.InRange(fader.fade, 0.4f, 0.6f);
		Host.RunSeconds(0.6f);
		Assert.Equal(0f, fader.fade);
		Assert.False(fader.enabled);

		// Fader() is expected to bring fade back to 1 within 1.1 s, using the same CameraFader
		// component.
		transition.Fader();
		Host.RunSeconds(1.1f);
		Assert.Equal(1f, fader.fade);
		Assert.Same(fader, Camera.main.GetComponent<CameraFader>());
	}
}
