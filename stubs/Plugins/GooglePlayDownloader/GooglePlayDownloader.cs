// Stand-in for the store's APK expansion (OBB) downloader plug-in: the expansion folder is a setting and nothing downloads.
using System;
using System.IO;
using UnityEngine;

public static class GooglePlayDownloader
{
	public static bool RunningOnAndroid() { return Application.platform == RuntimePlatform.Android; }

	/// <summary>OBB_PATH, by default the folder "obb" under the persistent data folder.</summary>
	public static string GetExpansionFilePath()
	{
		return Environment.GetEnvironmentVariable("OBB_PATH") ?? Path.Combine(Application.persistentDataPath, "obb");
	}

	/// <summary>The main expansion file ("main.*.obb") in the folder, or null while there is none.</summary>
	public static string GetMainOBBPath(string expansionFilePath)
	{
		if (!Directory.Exists(expansionFilePath)) return null;
		string[] found = Directory.GetFiles(expansionFilePath, "main.*.obb");
		return found.Length > 0 ? found[0] : null;
	}

	/// <summary>The store would start its download screen here; this stand-in starts nothing.</summary>
	public static void FetchOBB() { Debug.Log("GooglePlayDownloader: FetchOBB"); }
}
