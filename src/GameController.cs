using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Questions about the device and the build that scripts ask before choosing a quality or a feature.
/// </summary>
public static class GameController
{
	/// <summary>
	/// Set from the debug console.
	/// </summary>
	public static bool NativeResolutionEnabled;
	public static bool CinematicUIEnabled;

	/// <summary>
	/// A desktop player build, with no online account.
	/// </summary>
	public static bool isStandAlone()
	{
		return Application.platform == RuntimePlatform.WindowsPlayer
			|| Application.platform == RuntimePlatform.OSXPlayer
			|| Application.platform == RuntimePlatform.LinuxPlayer;
	}

	/// <summary>
	/// The lite build is compiled with the LITE symbol.
	/// </summary>
	public static bool isLite()
	{
#if LITE
		return true;
#else
		return false;
#endif
	}

	/// <summary>
	/// The Android API level read from the OS string ("Android OS 4.4.2 / API-19" gives 19), 0 when
	/// it cannot be read. Other platforms have no API limit and answer int.MaxValue.
	/// </summary>
	public static int GetAndroidAPI()
	{
		if (Application.platform != RuntimePlatform.Android)
		{
			return int.MaxValue;
		}
		Match match = Regex.Match(SystemInfo.operatingSystem, "API-(\\d+)");
		return match.Success ? int.Parse(match.Groups[1].Value) : 0;
	}

	/// <summary>
	/// The Galaxy S4 model codes, matched anywhere in the device model.
	/// </summary>
	public static bool IsDeviceSamsungGalaxyS4()
	{
		string[] models = { "GT-I950", "SGH-I337", "SGH-M919", "SCH-I545", "SPH-L720" };
		foreach (string model in models)
		{
			if (SystemInfo.deviceModel.IndexOf(model) != -1) return true;
		}
		return false;
	}
}
