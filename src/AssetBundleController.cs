using System.Collections.Generic;

/// <summary>
/// Names the bundle each scene lives in and keeps the bundles the game has asked for.
/// </summary>
public class AssetBundleController : IndestructibleSingletonBehaviour<AssetBundleController>
{
	public Dictionary<string, AssetBundleRef> bundles = new Dictionary<string, AssetBundleRef>();

	/// <summary>
	/// A job's scene is in its job's bundle; any other scene in its lower-case name plus ".unity3d"
	/// (the Arctic hub in "arctics.unity3d").
	/// </summary>
	public static string GetBundleName(string level)
	{
		JobType job = Job.GetTypeFromLevelName(level);
		if (job != JobType.None)
		{
			return GetBundleName(job);
		}
		if (level == "Arctic")
		{
			return "arctics.unity3d";
		}
		return level.ToLower() + ".unity3d";
	}

	/// <summary>
	/// Empty for JobType.None and for jobs without a bundle of their own.
	/// </summary>
	public static string GetBundleName(JobType job)
	{
		switch (job)
		{
			case JobType.Police:         return "chase.unity3d";
			case JobType.Fire:           return "firefigther.unity3d";
			case JobType.CoastGuard:     return "coast.unity3d";
			case JobType.Airport:        return "airport.unity3d";
			case JobType.Racer:          return "racer.unity3d";
			case JobType.Emergency:      return "emergency.unity3d";
			case JobType.Raid:           return "raid.unity3d";
			case JobType.Train:          return "train.unity3d";
			case JobType.Swamp:          return "swamppolice.unity3d";
			case JobType.DragRace:       return "dragrace.unity3d";
			case JobType.Demolition:     return "demolition.unity3d";
			case JobType.TreasureHunter: return "treasurehunter.unity3d";
			default:                     return string.Empty;
		}
	}

	/// <summary>
	/// The mean download progress of the named bundles, 0 for a bundle not asked for yet, and 1 when
	/// no bundle is named.
	/// </summary>
	public float GetProgressForBundles(string[] names)
	{
		if (names.Length == 0)
		{
			return 1f;
		}
		float sum = 0f;
		foreach (string name in names)
		{
			AssetBundleRef bundle;
			if (bundles.TryGetValue(name, out bundle))
			{
				sum += bundle.progress;
			}
		}
		return sum / names.Length;
	}
}
