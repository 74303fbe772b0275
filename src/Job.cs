using System.Collections.Generic;

/// <summary>
/// Which job a scene belongs to.
/// </summary>
public static class Job
{
	private const string MOBILE_SUFFIX = "_Mobile";

	private static readonly Dictionary<string, JobType> s_levels = new Dictionary<string, JobType>
	{
		{ "Chase", JobType.Police },
		{ "FireFighter", JobType.Fire },
		{ "CoastGuard", JobType.CoastGuard },
		{ "Airplane", JobType.Airport },
		{ "Racer", JobType.Racer },
		{ "Emergency", JobType.Emergency },
		{ "ThiefRaid", JobType.Raid },
		{ "Train", JobType.Train },
		{ "SwampPolice", JobType.Swamp },
		{ "DragRace", JobType.DragRace },
		{ "Demolition", JobType.Demolition },
		{ "TreasureHunter", JobType.TreasureHunter }
	};

	/// <summary>
	/// The job of a level such as "FireFighter" or "TreasureHunter_Mobile"; JobType.None for the
	/// city, the loading screens and every other scene.
	/// </summary>
	public static JobType GetTypeFromLevelName(string levelName)
	{
		if (levelName.EndsWith(MOBILE_SUFFIX))
		{
			levelName = levelName.Substring(0, levelName.Length - MOBILE_SUFFIX.Length);
		}
		JobType type;
		return s_levels.TryGetValue(levelName, out type) ? type : JobType.None;
	}
}
