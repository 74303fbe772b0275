// Stand-in for Unity's Application, Time, Screen, SystemInfo and QualitySettings: the values the host sets.
namespace UnityEngine
{
	public enum SystemLanguage
	{
		Chinese,
		Czech,
		Danish,
		Dutch,
		English,
		Finnish,
		French,
		German,
		Hungarian,
		Italian,
		Japanese,
		Korean,
		Norwegian,
		Polish,
		Russian,
		Spanish,
		Swedish,
		Unknown
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public enum RuntimePlatform
	{
		OSXEditor,
		OSXPlayer,
		WindowsPlayer,
		OSXWebPlayer,
		WindowsWebPlayer,
		WindowsEditor,
		IPhonePlayer,
		Android,
		LinuxPlayer
	}

	public enum AnisotropicFiltering
	{
		Disable,
		Enable,
		ForceEnable
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = string.Empty;

		public static int loadedLevel { get; internal set; } = -1;

		public static int targetFrameRate = -1;

		public static RuntimePlatform platform { get { return Host.platform; } }

		public static string dataPath { get { return Host.dataPath; } }

		public static string persistentDataPath { get { return Host.persistentDataPath; } }

		public static SystemLanguage systemLanguage { get { return Host.systemLanguage; } }

		public static NetworkReachability internetReachability { get { return Host.internetReachability; } }

		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		internal static LogCallback logCallback;

		/// <summary>The one handler that gets every Debug line.</summary>
		public static void RegisterLogCallback(LogCallback handler) { logCallback = handler; }

		/// <summary>The host decides when the player closes.</summary>
		public static void Quit() { }

		/// <summary>Switches scenes at the end of the frame.</summary>
		public static void LoadLevel(string name) { Engine.QueueLoad(name, false, false); }

		public static void LoadLevel(int index) { LoadLevel(Engine.SceneName(index)); }

		public static AsyncOperation LoadLevelAsync(string levelName) { return Engine.QueueLoad(levelName, false, true); }

		public static void LoadLevelAdditive(string levelName) { Engine.QueueLoad(levelName, true, false); }
	}

	public static class Time
	{
		public static float time { get; internal set; }

		public static float deltaTime { get; internal set; }

		public static float fixedDeltaTime { get; set; } = 0.02f;

		public static int frameCount { get; internal set; }
	}

	public static class Screen
	{
		public static int width { get { return Host.screenWidth; } }

		public static int height { get { return Host.screenHeight; } }

		public static bool fullScreen { get { return Host.fullScreen; } }

		/// <summary>Dots per inch; 0 when the device does not tell.</summary>
		public static float dpi { get { return Host.dpi; } }

		/// <summary>The screen's size in full screen; in a window, the desktop's (the display's).</summary>
		public static Resolution currentResolution
		{
			get { return fullScreen ? new Resolution { width = width, height = height } : Host.display; }
		}

		/// <summary>The player's window (or full screen) takes this size at once.</summary>
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Host.screenWidth = width;
			Host.screenHeight = height;
			Host.fullScreen = fullscreen;
		}

		/// <summary>How long the screen stays lit without a touch: a SleepTimeout value or seconds.</summary>
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return Host.deviceModel; } }

		public static string operatingSystem { get { return Host.operatingSystem; } }
	}

	public static class QualitySettings
	{
		private static int s_level;

		public static int vSyncCount;
		public static int antiAliasing;
		public static float lodBias = 1f;
		public static AnisotropicFiltering anisotropicFiltering;

		public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) { s_level = index; }

		public static int GetQualityLevel() { return s_level; }

		internal static void Reset()
		{
			s_level = 0;
			vSyncCount = 0;
			antiAliasing = 0;
			lodBias = 1f;
			anisotropicFiltering = AnisotropicFiltering.Disable;
		}
	}
}
