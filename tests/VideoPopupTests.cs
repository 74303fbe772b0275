/*
 * Checks video playback, popups, the difficulty badge, screen switching and several scene
 * behaviours through a test host. Each test builds GameObjects directly or inside LoadScene,
 * drives frames, clicks, keys or messages, and then asserts on captured logs, active flags,
 * transforms and static state. The constructor subscribes a recorder to the "CompleteIntro"
 * message and Dispose removes it, so each test sees only its own broadcasts in m_heard. VideoScene
 * and BadgePopup build the object layouts that several tests share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class VideoPopupTests : GameTest
{
	/// <summary>
	/// Each "CompleteIntro" broadcast heard during one test, in arrival order; tests compare it
	/// with an exact expected sequence.
	/// </summary>
	private readonly List<string> m_heard = new List<string>();
	/// <summary>
	/// Kept as a field so Dispose can remove the very delegate that was added; a fresh lambda there
	/// would not match the subscription.
	/// </summary>
	private readonly Callback m_intro;

	public VideoPopupTests()
	{
		m_intro = () => m_heard.Add("CompleteIntro");
		Messenger.AddListener("CompleteIntro", m_intro);
	}

	public override void Dispose()
	{
		// Removed before base.Dispose so the recorder cannot hear broadcasts from later tests.
		Messenger.RemoveListener("CompleteIntro", m_intro);
		base.Dispose();
	}

	/// <summary>The video player with its listener and blank camera (found as its child camera), and a popup.</summary>
	private static GameObject VideoScene(bool promo, out GameObject popup)
	{
		GameObject player = new GameObject("Videos");
		player.AddComponent<AudioListener>().enabled = false;
		GameObject blank = new GameObject("BlankCamera");
		blank.transform.parent = player.transform;
		blank.AddComponent<Camera>();
		player.AddComponent<VideoPlayer>().isPromoVideo = promo;
		// The camera starts inactive so tests can see the video start switch it on.
		blank.SetActive(false);
		popup = new GameObject("Popup");
		popup.AddComponent<UIPopupController>();
		return blank;
	}

	/// <summary>
	/// Split gives one more piece than there are matches: "x Movie played y Movie played" splits
	/// into 3 pieces, giving 2, and a log with no match gives 1 piece, giving 0.
	/// </summary>
	private static int Played(string log) { return log.Split("Movie played").Length - 1; }

	[Fact]
	public void TheTrailerPlaysOnTheFirstStartOnlyAndAgainOnAClick()
	{
		// Run inside both LoadScene calls so the first and second starts get identical objects.
		Action build = () =>
		{
			new GameObject("Videos").AddComponent<VideoPlayer>().isPromoVideo = true;
			new GameObject("Trailer").AddComponent<LaunchVideo>().videoName = "Trailer";
		};
		string first = Log(() => { LoadScene("Menu", build); Host.RunFrames(3); });
		// The second load plays nothing, so the record of the first play has to survive Restart;
		// the last assertion finds the TrailerVideo pref at 1.
		Host.Restart();
		string second = Log(() => { LoadScene("Menu", build); Host.RunFrames(3); });
		string clicked = Log(() => { Click("Trailer"); Host.RunFrames(3); });

		// The file path is built as Videos/<videoName>_720p.mp4 from the name "Trailer".
		Assert.Contains("Movie played: Videos/Trailer_720p.mp4", first);
		Assert.Equal(1, Played(first));
		Assert.Equal(0, Played(second));
		Assert.Equal(1, Played(clicked));
		Assert.Equal(1, PlayerPrefs.GetInt("TrailerVideo"));
	}

	[Fact]
	public void AnIntroVideoPlaysByTheMuteSettingThenCompletesTheIntroWithPopupsBack()
	{
		// With mute on, the path gains a "_mute" suffix, as asserted below.
		SingletonBehaviour<User>.instance.mute = true;
		GameObject popup;
		GameObject blank = VideoScene(false, out popup);

		Messenger<string>.Broadcast("InitVideo", "Police_Intro");
		// The broadcast has already shown the blank camera, hidden the popup and set
		// isVideoPlaying before any frame runs.
		Assert.True(blank.activeSelf);
		Assert.False(popup.activeSelf);
		Assert.True(UIPopupController.isVideoPlaying);
		string log = Log(() => Host.RunFrames(3));

		Assert.Contains("Movie played: Videos/Police_Intro_720p_mute.mp4", log);
		Assert.Equal(new[] { "CompleteIntro" }, m_heard);
		Assert.False(blank.activeSelf);
		Assert.True(popup.activeSelf);
		Assert.False(UIPopupController.isVideoPlaying);
	}

	[Fact]
	public void APromoVideoPausesTheMusicInsteadOfBlankingAndResumesIt()
	{
		GameObject popup;
		GameObject blank = VideoScene(true, out popup);

		// A promo video pauses the AudioListener instead of showing the blank camera, and the
		// popup stays visible.
		Messenger<string>.Broadcast("InitVideo", "City_Intro");
		Assert.True(AudioListener.pause);
		Assert.False(blank.activeSelf);
		Assert.True(popup.activeSelf);
		Host.RunFrames(3);

		Assert.False(AudioListener.pause);
		Assert.Empty(m_heard);
	}

	[Fact]
	public void AVideoCompletesAsTheWordAfterItsFirstUnderscoreOrAsItsWholeName()
	{
		GameObject popup;
		VideoScene(false, out popup);
		// "Intro" has no underscore, so its whole name is used; "Swamp_Intro_HD" below gives
		// "Intro" as the word after its first underscore. Each therefore broadcasts CompleteIntro
		// once.
		Messenger<string>.Broadcast("InitVideo", "Intro");
		Host.RunFrames(3);
		Messenger<string>.Broadcast("InitVideo", "Swamp_Intro_HD");
		Host.RunFrames(3);
		Assert.Equal(new[] { "CompleteIntro", "CompleteIntro" }, m_heard);
	}

	[Fact]
	public void AButtonGroupHidesOneButtonAndCentresTheOthers()
	{
		UIPopupButtonGroup group = new GameObject("Buttons").AddComponent<UIPopupButtonGroup>();
		group.buttons = new GameObject[4];
		for (int i = 0; i < 4; i++) group.buttons[i] = new GameObject("Button" + i);

		group.Hide(PopupButtonType.RETRY);
		// Index 1 is the RETRY button.
		Assert.False(group.buttons[1].activeSelf);
		// Visible buttons sit 200 apart and are centred on 0: three give -200, 0 and 200, and four
		// give -300, -100, 100 and 300.
		Assert.Equal(new[] { -200f, 0f, 200f }, new[] { 0, 2, 3 }.Select(i => group.buttons[i].transform.localPosition.x));
		group.ShowAll();
		Assert.All(group.buttons, b => Assert.True(b.activeSelf));
		Assert.Equal(new[] { -300f, -100f, 100f, 300f }, group.buttons.Select(b => b.transform.localPosition.x));
	}

	/// <summary>A job's popup: the strip, its progress part, the scene's initializer and the badge with its sprites.</summary>
	private static void BadgePopup(out GameObject progress, out GameObject badge, out UISprite star)
	{
		GameObject popup = new GameObject("Popup");
		popup.AddComponent<UIStripDifficultyPopup>();
		progress = new GameObject("Progress");
		progress.AddComponent<UIProgressIndicatorMobile>();
		GameObject initializer = new GameObject("Initializer");
		initializer.tag = "MobileInitializer";
		initializer.AddComponent<InitLaunchMinigame>();
		badge = new GameObject("Badge");
		badge.transform.parent = popup.transform;
		star = null;
		foreach (string part in new[] { "badgeHolder", "iconHolder", "icon", "star" })
		{
			GameObject go = new GameObject(part);
			go.transform.parent = badge.transform;
			// After the loop, star holds the sprite of the last child, the one named "star".
			star = go.AddComponent<UISprite>();
		}
		// Added last because AddComponent on an active object runs its start-up callbacks at once,
		// so the sprite children must already exist.
		badge.AddComponent<UIBadgeManagerMobile>();
	}

	[Fact]
	public void TheBadgeShowsTheStarsOfTheJobsDifficultyElseStripsTheDifficultyParts()
	{
		User.instance.CurrentJobType = JobType.Police;
		// Difficulty 1 shows "3Stars" and difficulty 0 shows "2Stars".
		User.instance.SetCurrentDifficulty(1);
		GameObject progress = null, badge = null;
		UISprite star = null;
		LoadScene("Chase", () => BadgePopup(out progress, out badge, out star));
		Assert.Equal("3Stars", star.spriteName);

		User.instance.SetCurrentDifficulty(0);
		// Deactivating and reactivating runs OnEnable again, so the badge reads the difficulty
		// anew.
		badge.SetActive(false);
		badge.SetActive(true);
		Assert.Equal("2Stars", star.spriteName);

		User.instance.CurrentJobType = JobType.Fire;
		badge.SetActive(false);
		badge.SetActive(true);
		// For a Fire job, the badge and the progress part are both switched off.
		Assert.False(badge.activeSelf);
		Assert.False(progress.activeSelf);
	}

	[Fact]
	public void TheStripPopupHidesAndShowsTheProgressAndTheBadge()
	{
		User.instance.CurrentJobType = JobType.Police;
		GameObject progress = null, badge = null;
		UISprite star = null;
		LoadScene("Chase", () => BadgePopup(out progress, out badge, out star));
		UIStripDifficultyPopup strip = Object.FindObjectOfType<UIStripDifficultyPopup>();

		// false hides the progress part and the badge, and true shows both again.
		strip.StripDifficultyPopup(false);
		Assert.False(progress.activeSelf || badge.activeSelf);
		strip.StripDifficultyPopup(true);
		Assert.True(progress.activeSelf && badge.activeSelf);
	}

	[Fact]
	public void StudsAreScatteredWithinTheScreensWorldRectangle()
	{
		GameObject camera = new GameObject("Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.transform.position = new Vector3(0f, 0f, 10f);
		StudsDispatcher dispatcher = new GameObject("Studs").AddComponent<StudsDispatcher>();
		dispatcher.prefab = new GameObject("Stud");

		dispatcher.Dispatch();
		// At 9 in front of a 60 degree camera on a 1280x720 screen: 5.196 up and 9.238 across from the centre.
		Assert.Equal(20, dispatcher.transform.childCount);
		foreach (Transform stud in dispatcher.transform)
		{
			Assert.InRange(stud.localPosition.x, -9.24f, 9.24f);
			Assert.InRange(stud.localPosition.y, -5.2f, 5.2f);
			Assert.Equal(0f, stud.localPosition.z);
		}
		// 4.62 is half of the 9.24 half-width, so at least one stud lies in the outer half of the
		// screen and not only near the centre.
		Assert.Contains(dispatcher.transform.Cast<Transform>(), s => Math.Abs(s.localPosition.x) > 4.62f);
	}

	[Fact]
	public void TheScreenSwitchesBetweenTheWindowAndFullScreenWithItsIcon()
	{
		GameObject on = new GameObject("On"), off = new GameObject("Off");
		ScreenSizeSwitcher switcher = new GameObject("Switch").AddComponent<ScreenSizeSwitcher>();
		switcher.iconOn = on;
		switcher.iconOff = off;
		Assert.False(switcher.gameObject.activeSelf);
		switcher.gameObject.SetActive(true);
		Host.display = new Resolution { width = 1920, height = 1080 };

		Click("Switch");
		// The first click leaves full screen for an 890x580 window and shows the off icon.
		Assert.Equal((890, 580, false), (Screen.width, Screen.height, Screen.fullScreen));
		Assert.True(off.activeSelf && !on.activeSelf);
		Click("Switch");
		Assert.Equal((1300, 848, true), (Screen.width, Screen.height, Screen.fullScreen));
		Assert.True(on.activeSelf && !off.activeSelf);
		// Holding Escape for one frame brings the icons back to their off state.
		Host.HoldKey(KeyCode.Escape);
		Host.Frame();
		Assert.True(off.activeSelf && !on.activeSelf);

		// With native resolution on, the two clicks end in full screen at the display's own
		// 1920x1080. The flag is reset before the assertion so this static does not carry over to
		// later tests.
		GameController.NativeResolutionEnabled = true;
		Click("Switch");
		Click("Switch");
		GameController.NativeResolutionEnabled = false;
		Assert.Equal((1920, 1080, true), (Screen.width, Screen.height, Screen.fullScreen));
	}

	[Fact]
	public void TheTestHubLoadsThePickedMinigameAndBackReturnsToIt()
	{
		LoadScene("HubTMP", () => new GameObject("Hub").AddComponent<HubTMPController>().gameObject.AddComponent<Camera>());
		GameObject hub = GameObject.Find("Hub");
		Host.PressButton("Police Chase");
		Host.Frame();
		// Lets the scene load and the frames after it finish before checking the level.
		RunUntilIdle();
		Assert.Equal("Chase_01_M", Application.loadedLevelName);
		// While the minigame is loaded, the hub's camera stays disabled.
		Assert.False(hub.GetComponent<Camera>().enabled);

		Host.PressButton("Back");
		Host.Frame();
		RunUntilIdle();
		Assert.Equal(new[] { "HubTMP", "Chase_01_M", "HubTMP" }, loads);
		// Unity's == reports a destroyed object as null, so the first hub was destroyed on the way
		// back and only the reloaded controller remains.
		Assert.True(hub == null);
		Assert.Single(Object.FindObjectsOfType<HubTMPController>());
	}

	[Fact]
	public void TheRagdollGoesLimpAfterItsDelay()
	{
		GameObject doll = new GameObject("Doll");
		doll.AddComponent<Animator>();
		Rigidbody body = doll.AddComponent<Rigidbody>();
		GameObject arm = new GameObject("Arm");
		arm.transform.parent = doll.transform;
		Rigidbody armBody = arm.AddComponent<Rigidbody>();
		doll.AddComponent<RagDollActivator>();

		// After 1.9 s the bodies are still kinematic and the Animator is still present; by 5.1 s
		// in total every body is free and the Animator has been removed.
		Host.RunSeconds(1.9f);
		Assert.True(body.isKinematic && armBody.isKinematic);
		Assert.NotNull(doll.GetComponent<Animator>());
		Host.RunSeconds(3.2f);
		Assert.False(body.isKinematic || armBody.isKinematic);
		Assert.Null(doll.GetComponent<Animator>());
	}

	[Fact]
	public void TheSpawnerScattersSizedCopiesOnTheGroundAroundIt()
	{
		RandomSpawner spawner = new GameObject("Spawner").AddComponent<RandomSpawner>();
		// Spawned copies must land within 50 of this x = 100, z = 0 position.
		spawner.transform.position = new Vector3(100f, 0f, 0f);
		spawner.prefab = new GameObject("Block");
		Host.Frame();

		Transform[] blocks = Object.FindObjectsOfType<Transform>().Where(t => t.name == "Block(Clone)").ToArray();
		Assert.Equal(100, blocks.Length);
		Assert.All(blocks, b =>
		{
			Assert.InRange(b.position.x, 50f, 150f);
			Assert.InRange(b.position.z, -50f, 50f);
			Assert.InRange(b.localScale.y, 1f, 20f);
			// Each copy's y is half its height, so its base rests on y = 0; for example, a scale
			// of 6 gives y = 3.
			Assert.Equal(b.localScale.y * 0.5f, b.position.y, 4);
		});
	}

	[Fact]
	public void TheShurikenFixRestartsItsParticlesOneFrameAfterEnabling()
	{
		GameObject effect = new GameObject("Effect");
		ParticleSystem particles = effect.AddComponent<ParticleSystem>();
		// Stopped first, so the check below shows that adding the fix turns emission off at once,
		// and one frame later emission is on and the system plays.
		particles.Stop();
		effect.AddComponent<CFX_ShurikenThreadFix>();
		Assert.False(particles.enableEmission);
		Host.Frame();
		Assert.True(particles.enableEmission && particles.isPlaying);
	}

	[Fact]
	public void TheMovieBillboardsRemoveThemselves()
	{
		GameObject camera = null;
		LoadScene("City_Mobile", () =>
		{
			GameObject screen = new GameObject("Screen");
			new GameObject("Billboard").transform.parent = screen.transform;
			// Looked up by name because the billboard is a child of Screen.
			GameObject.Find("Billboard").AddComponent<MovieBillboard>();
			(camera = new GameObject("MovieCamera")).AddComponent<MovieBillboardCamera>();
		});
		Host.Frame();
		// After one frame the whole Screen object is gone, while the camera object stays and only
		// loses its MovieBillboardCamera component.
		Assert.Null(GameObject.Find("Screen"));
		Assert.NotNull(camera);
		Assert.Null(camera.GetComponent<MovieBillboardCamera>());
	}
}
