/*
 * Checks camera-side behaviour in small hand-built scenes: boost easing of field of view and
 * follow distance, off-screen markers, GUI snapping, ocean quality by API level, promo filters,
 * mobile material swaps, the crossfader, the camera event forwarders and the Eclipse image
 * effects. MainCamera tags a fresh object so Camera.main finds it. Most tests add components to
 * it, step frames or seconds through Host, and read fields back. Private materials on the effects
 * are reached through MaterialOf, and vectors are compared through Near.
 */
using System;
using System.Reflection;
using Eclipse;
using UnityEngine;
using Xunit;

public class CameraTests : GameTest
{
	/// <summary>
	/// Tagging the object MainCamera is what lets Camera.main, used throughout, return this camera.
	/// </summary>
	private static Camera MainCamera(string name = "Camera")
	{
		GameObject go = new GameObject(name);
		go.tag = "MainCamera";
		return go.AddComponent<Camera>();
	}

	private static Material MaterialOf(object effect, string field)
	{
		// Walks up the base types because GetField with NonPublic does not return private fields
		// declared on a base class; returns null if no type in the chain has the field.
		for (Type t = effect.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic);
			if (f != null) return (Material)f.GetValue(effect);
		}
		return null;
	}

	/// <summary>
	/// Vector3 == is Unity's approximate equality, so small floating-point error still passes; the
	/// message prints both vectors on failure.
	/// </summary>
	private static void Near(Vector3 expected, Vector3 actual) { Assert.True(expected == actual, expected + " != " + actual); }

	[Fact]
	public void BoostWidensTheViewAndPullsBackThenEasesBack()
	{
		CameraFollow follow = MainCamera().gameObject.AddComponent<CameraFollow>();
		BoostCamera boost = follow.gameObject.AddComponent<BoostCamera>();
		boost.useFov = true;
		boost.fov = 80;
		boost.distanceCam = 16;
		boost.DecreaseFovSmoothValue = boost.DecreaseDistSmoothValue = 0.25f;
		boost.IncreaseFovSmoothValue = boost.IncreaseDistSmoothValue = 0.125f;
		// One frame runs before the broadcast so the components have started before Boost arrives.
		Host.Frame();
		Messenger.Broadcast("Boost");
		// Two frames in, the view is at 65, between the resting 60 and the boosted 80, while the
		// distance still reads 10. Seven more frames reach 80 and 16, and thirty after that ease
		// back to 60 and 10.
		Host.RunFrames(2);
		Assert.Equal(65f, Camera.main.fieldOfView);
		Assert.Equal(10f, follow.distance);
		Host.RunFrames(7);
		Assert.Equal(80f, Camera.main.fieldOfView);
		Assert.Equal(16f, follow.distance);
		Host.RunFrames(30);
		Assert.Equal(60f, Camera.main.fieldOfView);
		Assert.Equal(10f, follow.distance);
	}

	[Fact]
	public void WithoutFovBoostTightensFollowingToItsFloorThenClimbsBackToTen()
	{
		CameraFollow follow = MainCamera().gameObject.AddComponent<CameraFollow>();
		BoostCamera boost = follow.gameObject.AddComponent<BoostCamera>();
		follow.followSmooth = 10;
		boost.SmoothFollowFloorValue = 4;
		boost.DecreaseFollowSmoothValue = 1;
		boost.IncreaseFollowSmoothValue = 0.5f;
		Messenger.Broadcast("Boost");
		// followSmooth drops from 10 to its floor of 4 within seven frames, then climbs back to 10
		// within thirty.
		Host.RunFrames(7);
		Assert.Equal(4f, follow.followSmooth);
		Host.RunFrames(30);
		Assert.Equal(10f, follow.followSmooth);
	}

	[Fact]
	public void OffScreenTargetPutsTheArrowAtTheNearestEdgeTurnedToIt()
	{
		MainCamera();
		GameObject target = new GameObject("Target");
		OffScreenIndicator indicator = new GameObject("Indicator").AddComponent<OffScreenIndicator>();
		indicator.target = target.transform;
		indicator.player = new GameObject("Player").transform;
		indicator.arrow = new GameObject("Arrow").transform;
		indicator.arrow.parent = indicator.transform;

		// The screen is 1280 by 720. A target far to the right and ahead puts the marker 40 inside
		// the right edge at mid height, with the arrow's up axis coming out as -x.
		target.transform.position = new Vector3(100, 0, 10);
		Host.Frame();
		Near(new Vector3(1280 - 40, 360, 0), indicator.transform.localPosition);
		Near(new Vector3(-1, 0, 0), indicator.arrow.localRotation * Vector3.up);

		// Behind the camera on the left, it shows on the left edge; straight behind, on the bottom edge.
		target.transform.position = new Vector3(-10, 0, -10);
		Host.Frame();
		Near(new Vector3(1, 0, 0), indicator.arrow.localRotation * Vector3.up);
		// On the left edge the marker sits 50 in from it, still at the vertical middle 360.
		Assert.Equal(50f, indicator.transform.localPosition.x, 3);
		Assert.Equal(360f, indicator.transform.localPosition.y, 3);
		target.transform.position = new Vector3(0, 0, -10);
		Host.Frame();
		// Straight behind, it lands at the horizontal centre, 44 up from the bottom.
		Near(new Vector3(640, 44, 0), indicator.transform.localPosition);
		// Kept to show that the two placements below leave the marker where it is.
		Vector3 shown = indicator.transform.localPosition;

		// In view, or farther than distance, the marker keeps its last placement.
		target.transform.position = new Vector3(0, 0, 10);
		Host.Frame();
		target.transform.position = new Vector3(0, 0, -300);
		Host.Frame();
		Assert.Equal(shown, indicator.transform.localPosition);

		// In circle mode it lies flat beside the player, its top toward a target on the left.
		indicator.circle = true;
		target.transform.position = new Vector3(-10, 0, 0);
		Host.Frame();
		// Circle mode sets the world position: with the player at the origin and the target 10 to
		// its left, the marker sits at x -2.5, y 4.
		Near(new Vector3(-2.5f, 4, 0), indicator.transform.position);
		Near(new Vector3(-1, 0, 0), indicator.transform.rotation * Vector3.up);
	}

	[Fact]
	public void SnapToParentFollowsTheParentOnTheGuiCamera()
	{
		MainCamera();
		Camera gui = new GameObject("GuiCamera").AddComponent<Camera>();
		gui.gameObject.layer = LayerMask.NameToLayer("GUI");
		// The GUI camera sits at z -10. The sprite takes the parent's x and y but z 0, and keeps
		// following after the parent moves.
		gui.transform.position = new Vector3(0, 0, -10);
		GameObject parent = new GameObject("Parent");
		parent.transform.position = new Vector3(2, 1, 10);
		GameObject sprite = new GameObject("Sprite");
		sprite.transform.parent = parent.transform;
		sprite.AddComponent<SnapToParent>();
		Host.Frame();
		Near(new Vector3(2, 1, 0), sprite.transform.position);
		parent.transform.position = new Vector3(-3, 2, 10);
		Host.Frame();
		Near(new Vector3(-3, 2, 0), sprite.transform.position);
	}

	private void LoadOcean()
	{
		LoadScene("Coast", () =>
		{
			Camera camera = MainCamera();
			OceanMobile ocean = camera.gameObject.AddComponent<OceanMobile>();
			camera.gameObject.AddComponent<Skybox>();
			ocean.prefabHigh = new GameObject("High");
			ocean.prefabLow = new GameObject("Low");
			// parent is set, and the low case shows the clone placed under the camera's transform.
			ocean.parent = true;
		});
	}

	[Fact]
	public void OceanIsHighFromApi18AndLowBelowWithTheFarPlane()
	{
		// With the host's default system the high prefab is spawned, the far plane is 350 and the
		// skybox stays.
		LoadOcean();
		Assert.NotNull(GameObject.Find("High(Clone)"));
		Assert.Equal(350f, Camera.main.farClipPlane);
		Assert.NotNull(Camera.main.GetComponent<Skybox>());

		// At API 15 the low prefab goes under the camera, the far plane drops to 200 and the
		// skybox is removed.
		Host.operatingSystem = "Android OS 4.0 / API-15";
		LoadOcean();
		Assert.Null(GameObject.Find("High(Clone)"));
		Assert.Same(Camera.main.transform, GameObject.Find("Low(Clone)").transform.parent);
		Assert.Equal(200f, Camera.main.farClipPlane);
		Assert.Null(Camera.main.GetComponent<Skybox>());
	}

	private ColorCorrectionEffect LoadSwamp(PromoSpecial promo)
	{
		ColorCorrectionEffect color = null;
		LoadScene("Swamp", () =>
		{
			new GameObject("Controller").AddComponent<SwampGameController>();
			Camera camera = MainCamera();
			color = camera.gameObject.AddComponent<ColorCorrectionEffect>();
			// Starts disabled so that only SwapCameraFilter can turn it on; the frame after
			// loading lets it decide.
			color.enabled = false;
			SwapCameraFilter filter = camera.gameObject.AddComponent<SwapCameraFilter>();
			filter.promo = promo;
			filter.colorEffect = color;
			filter.noiseEffect = camera.gameObject.AddComponent<NoiseEffect>();
		});
		Host.Frame();
		return color;
	}

	[Fact]
	public void CameraFilterIsOnOnlyForItsPromoAndJob()
	{
		// The user carries the Filter_Swamp promo, so the Filter setting enables the effect while
		// RaidSwap leaves it off.
		new GameObject("User").AddComponent<User>().SetPromoActive("Filter_Swamp", true);
		Assert.True(LoadSwamp(PromoSpecial.Filter).enabled);
		Assert.False(LoadSwamp(PromoSpecial.RaidSwap).enabled);
	}

	[Fact]
	public void CopsPromoPutsTheOldFilmLookOnTheCameraAndTakesItOff()
	{
		new GameObject("User").AddComponent<User>().SetPromoActive("COPS", true);
		AddPostRenderEffects look = MainCamera().gameObject.AddComponent<AddPostRenderEffects>();
		// With COPS active, one frame adds noise with a grain texture, a sepia overlay and bloom
		// at intensity 0.7.
		Host.Frame();
		NoiseEffect noise = look.GetComponent<NoiseEffect>();
		Assert.Equal("NoiseEffectGrain_2", noise.grainTexture.name);
		Assert.Equal("tex_sepia", look.GetComponent<ScreenOverlay>().texture.name);
		Assert.Equal(0.7f, look.GetComponent<FastBloomCSharp>().intensity);

		// Turning isActive off removes all three effects after a frame. Turning it back on adds
		// them again, and Single checks each is added only once.
		look.isActive = false;
		Host.Frame();
		Assert.Null(look.GetComponent<NoiseEffect>());
		Assert.Null(look.GetComponent<ScreenOverlay>());
		Assert.Null(look.GetComponent<FastBloomCSharp>());
		look.isActive = true;
		Host.Frame();
		Assert.Single(look.GetComponents<NoiseEffect>());
		Assert.Single(look.GetComponents<ScreenOverlay>());
	}

	[Fact]
	public void RenderersGetTheMobileVersionsOfTheirMaterials()
	{
		// brick's name carries the (Instance) suffix, yet the swap still matches it to
		// Brick_Mobile.
		Material brick = new Material((Shader)null) { name = "Brick (Instance)" }, glass = new Material((Shader)null) { name = "Glass" };
		Material brickMobile = new Material((Shader)null) { name = "Brick_Mobile" };
		LoadScene("City", () =>
		{
			new GameObject("Swapper").AddComponent<SwapMaterialController>().materials = new[] { brickMobile, new Material((Shader)null) { name = "Brick_Mobile" } };
			GameObject house = new GameObject("House");
			house.AddComponent<MeshRenderer>().sharedMaterials = new[] { brick, glass };
			house.AddComponent<SwapMobileMaterial>();
		});
		Host.Frame();
		// The first of the two Brick_Mobile candidates is the one used, and Glass, with no mobile
		// version, is left in place.
		Assert.Equal(new[] { brickMobile, glass }, GameObject.Find("House").GetComponent<Renderer>().sharedMaterials);
	}

	[Fact]
	public void CrossfaderBlendsFromThePreviousCameraForTwoSecondsAndStops()
	{
		Camera previous = new GameObject("Previous").AddComponent<Camera>();
		Camera current = MainCamera();
		Crossfader fader = current.gameObject.AddComponent<Crossfader>();
		// Disabled while configured so that the enable below starts the transition with the
		// previous camera already set.
		fader.enabled = false;
		fader.PreviousCamera = previous;
		fader.Alpha = 0.4f;
		fader.enabled = true;
		// Enabling attaches a render forwarder to the previous camera.
		Assert.NotNull(previous.GetComponent<OnRenderImageForwarder>());
		// At 1.9 seconds the transition is running and Alpha has reached the transition material
		// as _NextAlpha. By 2.1 seconds it has ended, the previous camera is off and the current
		// one is on.
		Host.RunSeconds(1.9f);
		Assert.True(fader.TransitionIsStarted);
		Assert.Equal(0.4f, MaterialOf(fader, "_transitionMaterial").GetFloat("_NextAlpha"));

		Host.RunSeconds(0.2f);
		Assert.False(fader.TransitionIsStarted);
		Assert.False(previous.enabled);
		Assert.True(current.enabled);
		// Both forwarders are gone one frame after the end.
		Host.Frame();
		Assert.Null(previous.GetComponent<OnRenderImageForwarder>());
		Assert.Null(previous.GetComponent<OnPreCullForwarder>());

		// A second transition started on the object ends the running one.
		fader.StartTransition();
		Crossfader second = current.gameObject.AddComponent<Crossfader>();
		second.PreviousCamera = previous;
		second.StartTransition();
		Assert.False(fader.TransitionIsStarted);
		Assert.True(second.TransitionIsStarted);
	}

	[Fact]
	public void CrossfaderLastsItsClipAndNeedsAnActivePreviousCamera()
	{
		Camera previous = new GameObject("Previous").AddComponent<Camera>();
		Crossfader fader = MainCamera().gameObject.AddComponent<Crossfader>();
		fader.gameObject.AddComponent<Animation>();
		fader.enabled = false;
		fader.PreviousCamera = previous;
		fader.CurrentCameraTransitionClip = new AnimationClip { length = 0.5f };
		// With the previous camera's object inactive, enabling the fader starts no transition.
		previous.gameObject.SetActive(false);
		fader.enabled = true;
		Assert.False(fader.TransitionIsStarted);

		fader.enabled = false;
		previous.gameObject.SetActive(true);
		fader.enabled = true;
		// With an Animation component present, the clip is put on it and its 0.5 second length
		// sets the duration; at 0.6 seconds the transition has ended and the clip is cleared.
		Assert.Same(fader.CurrentCameraTransitionClip, fader.animation.clip);
		Host.RunSeconds(0.6f);
		Assert.False(fader.TransitionIsStarted);
		Assert.Null(fader.animation.clip);
	}

	[Fact]
	public void ForwardersPassTheCameraEventsAndLeaveWhenNobodyListens()
	{
		GameObject camera = MainCamera().gameObject;
		string heard = "";
		OnPreCullForwarder.OnPreCullDelegate cull = (s, e) => heard += "cull ";
		OnPreRenderForwarder.OnPreRenderDelegate render = (s, e) => heard += "render ";
		// Records the source size, 1280x720 here, and whether Destination is null.
		OnRenderImageForwarder.OnRenderImageDelegate image = (s, e) => heard += e.Source.width + "x" + e.Source.height + " " + (e.Destination == null);
		// Each handler is the object's second one, on a forwarder of its own.
		OnPreCullForwarder.OnPreCullDelegate firstCull = (s, e) => { };
		OnPreRenderForwarder.OnPreRenderDelegate firstRender = (s, e) => { };
		OnRenderImageForwarder.OnRenderImageDelegate firstImage = (s, e) => Graphics.Blit(e.Source, e.Destination);
		// The empty handlers subscribe first; firstImage blits source to destination so the image
		// chain still produces output.
		OnPreCullForwarder.Subscribe(camera, firstCull);
		OnPreRenderForwarder.Subscribe(camera, firstRender);
		OnRenderImageForwarder.Subscribe(camera, firstImage);
		OnPreCullForwarder.Subscribe(camera, cull);
		OnPreRenderForwarder.Subscribe(camera, render);
		OnRenderImageForwarder.Subscribe(camera, image);
		Host.Frame();
		// Each second handler is heard exactly once in one frame, in cull, render, image order.
		Assert.Equal("cull render 1280x720 True", heard);

		OnPreCullForwarder.Unsubscribe(camera, cull);
		OnPreRenderForwarder.Unsubscribe(camera, render);
		OnRenderImageForwarder.Unsubscribe(camera, image);
		Host.Frame();
		// Nothing new is heard, yet the forwarders stay while the first handlers remain. Removing
		// those too takes all three components off after a frame.
		Assert.Equal("cull render 1280x720 True", heard);
		OnPreCullForwarder.Unsubscribe(camera, firstCull);
		OnPreRenderForwarder.Unsubscribe(camera, firstRender);
		OnRenderImageForwarder.Unsubscribe(camera, firstImage);
		Host.Frame();
		Assert.Null(camera.GetComponent<OnPreCullForwarder>());
		Assert.Null(camera.GetComponent<OnPreRenderForwarder>());
		Assert.Null(camera.GetComponent<OnRenderImageForwarder>());
	}

	[Fact]
	public void EffectsClampTheirPropertiesAndSetTheirMaterialsEachFrame()
	{
		GameObject camera = MainCamera().gameObject;
		EclipseRadialBlur blur = camera.AddComponent<EclipseRadialBlur>();
		EclipseNoiseAndScratches noise = camera.AddComponent<EclipseNoiseAndScratches>();
		EclipseVignette vignette = camera.AddComponent<EclipseVignette>();
		// One frame runs before the out-of-range values and one after; the checks read the state
		// after the second frame.
		Host.Frame();
		blur.Intensity = 2;
		blur.BlurStrength = -1;
		blur.Passes = 0;
		noise.GrainSize = 0;
		noise.ScratchFPS = 100;
		noise.GrainIntensityMin = noise.GrainIntensityMax = 9;
		vignette.Intensity = 3;
		Host.Frame();
		// Intensity 2 clamps to 1, BlurStrength -1 to 0, and Passes 0 to 1.
		Assert.Equal(new object[] { 1f, 0f, 1 }, new object[] { blur.Intensity, blur.BlurStrength, blur.Passes });
		Assert.Equal(1f, MaterialOf(blur, "_material").GetFloat("_Intensity"));
		// GrainSize 0 clamps to 0.1 and ScratchFPS 100 to 30. Both grain intensities at 9 reach
		// the YUV material as 5.
		Assert.Equal(0.1f, noise.GrainSize);
		Assert.Equal(30f, noise.ScratchFPS);
		Material yuv = MaterialOf(noise, "_materialYUV");
		Assert.Equal(0.1f, yuv.GetFloat("_GrainSize"));
		Assert.Equal(5f, yuv.GetFloat("_GrainIntensity"));
		Assert.Equal(3f, MaterialOf(vignette, "_vignetteMaterial").GetFloat("_Intensity"));

		// Turning monochrome off sends the values to the RGB material, which gets GrainSize 7
		// while the YUV one keeps 0.1.
		noise.Monochrome = false;
		noise.GrainSize = 7;
		Host.Frame();
		Assert.Equal(7f, MaterialOf(noise, "_materialRGB").GetFloat("_GrainSize"));
		Assert.Equal(0.1f, yuv.GetFloat("_GrainSize"));
	}

	[Fact]
	public void DirectionalLightAppliesItsCookieToTheLight()
	{
		EclipseDirectionalLight eclipse = new GameObject("Sun").AddComponent<EclipseDirectionalLight>();
		Light light = eclipse.GetComponent<Light>();
		// Adding the component alone gives the object a directional Light.
		Assert.Equal(LightType.Directional, light.type);
		Texture2D cookie = new Texture2D();
		eclipse.Cookie = cookie;
		eclipse.CookieSize = -5;
		Assert.Same(cookie, light.cookie);
		// A negative CookieSize reaches the light as 0, while 25 passes through unchanged.
		Assert.Equal(0f, light.cookieSize);
		eclipse.CookieSize = 25;
		Assert.Equal(25f, light.cookieSize);
	}
}
