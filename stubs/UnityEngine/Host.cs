// The host's side of the engine stand-in: what Unity's player does around the scripts. Nothing in src/ calls it;
// the player program and the tests do.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Host
	{
		public static RuntimePlatform platform;
		public static string deviceModel;
		public static string operatingSystem;
		public static int screenWidth;
		public static int screenHeight;
		public static bool fullScreen;
		public static float dpi;
		/// <summary>The display's own size: the desktop's resolution when the player runs in a window.</summary>
		public static Resolution display;
		public static SystemLanguage systemLanguage;
		public static NetworkReachability internetReachability;

		/// <summary>Where PlayerPrefs and the saves live: UNITY_PERSISTENT_DATA_PATH, by default a folder in the user's local data.</summary>
		public static string persistentDataPath = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH")
			?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CityGame");

		/// <summary>The game's data folder: UNITY_DATA_PATH, by default the persistent data folder.</summary>
		public static string dataPath = Environment.GetEnvironmentVariable("UNITY_DATA_PATH") ?? persistentDataPath;

		/// <summary>What Resources.Load reads: UNITY_RESOURCES_PATH, by default the Resources folder beside the program.</summary>
		public static string resourcesPath = Environment.GetEnvironmentVariable("UNITY_RESOURCES_PATH")
			?? Path.Combine(AppContext.BaseDirectory, "Resources");

		/// <summary>Every exception a script threw; Unity logs them and goes on.</summary>
		public static readonly List<Exception> exceptions = new List<Exception>();

		/// <summary>Raised for each scene load, before the scene's objects are built.</summary>
		public static event Action<string, bool> levelLoaded;

		/// <summary>Raised by Restart and Reset, for the plug-in stand-ins' static state: a new start of the game has none.</summary>
		public static event Action cleared;

		static Host() { Defaults(); }

		private static void Defaults()
		{
			platform = RuntimePlatform.Android;
			deviceModel = "Android device";
			operatingSystem = "Android OS 4.4.2 / API-19";
			screenWidth = 1280;
			screenHeight = 720;
			fullScreen = true;
			dpi = 0f;
			display = new Resolution { width = 1280, height = 720 };
			systemLanguage = SystemLanguage.English;
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}

		/// <summary>Stands for a scene's contents: build runs each time the scene loads.</summary>
		public static void RegisterScene(string level, Action build) { Engine.RegisterScene(level, build); }

		internal static void OnLevelLoaded(string level, bool additive) { levelLoaded?.Invoke(level, additive); }

		public static void Frame() { Engine.Frame(); }

		public static void RunFrames(int count)
		{
			for (int i = 0; i < count; i++) Engine.Frame();
		}

		public static void RunSeconds(float seconds)
		{
			float end = Time.time + seconds;
			while (Time.time < end - 1e-4f) Engine.Frame();
		}

		/// <summary>The key is down in the next frame and up in the one after.</summary>
		public static void PressKey(KeyCode key) { Input.Press(key); }

		/// <summary>The key is held down (GetKey, the axes) until released.</summary>
		public static void HoldKey(KeyCode key, bool down = true) { Input.Hold(key, down); }

		/// <summary>The device's tilt (Input.acceleration), in g.</summary>
		public static void Tilt(Vector3 acceleration) { Input.Tilt(acceleration); }

		/// <summary>The touches on the screen from now on, each with its phase; none lifts every finger.</summary>
		public static void Touch(params Touch[] touches) { Input.SetTouches(touches); }

		/// <summary>The IMGUI button with this label is pressed in the next frame.</summary>
		public static void PressButton(string label) { GUI.Press(label); }

		/// <summary>No scene load is queued and no coroutine is running.</summary>
		public static bool idle { get { return Engine.Idle(); } }

		/// <summary>Sends OnApplicationQuit and saves PlayerPrefs, as the player does when it closes.</summary>
		public static void Quit()
		{
			Engine.SendToAll("OnApplicationQuit", false);
			PlayerPrefs.Save();
		}

		/// <summary>A new start of the game: every object destroyed, the scene and the clock cleared; saved files stay.</summary>
		public static void Restart() { Clear(false); }

		/// <summary>A clean slate for a test: as Restart, and PlayerPrefs and the device values are cleared too.</summary>
		public static void Reset() { Clear(true); }

		private static void Clear(bool purge)
		{
			Engine.Clear();
			Resources.Clear();
			PlayerPrefs.Forget(purge);
			QualitySettings.Reset();
			Application.loadedLevelName = string.Empty;
			Application.loadedLevel = -1;
			Application.targetFrameRate = -1;
			AudioListener.pause = false;
			Time.time = 0f;
			Time.frameCount = 0;
			exceptions.Clear();
			Input.Clear();
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
			GUI.Press(null);
			Application.RegisterLogCallback(null);
			if (purge) Defaults();
			Directory.CreateDirectory(Path.Combine(dataPath, "Data"));
			cleared?.Invoke();
		}
	}
}
