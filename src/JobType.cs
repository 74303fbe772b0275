/// <summary>
/// Job Types, flag style, so we can use types for textures and so on. increment by 
/// power of 2 to cover all (dont forget to add them to building sprites)
/// </summary>
public enum JobType
{
	/// <summary>
	/// Not a job: what Job.GetTypeFromLevelName answers for any other scene.
	/// </summary>
	None = -1,
	Police = 1,
	/// <summary>
	/// Fire gets 2 implicitly from Police 1, which keeps one bit per job.
	/// </summary>
	Fire,
	CoastGuard = 4,
	Airport = 8,
	Racer = 16,
	Emergency = 32,
	Raid = 64,
	Arctic = 128,
	Train = 256,
	Swamp = 512,
	Demolition = 1024,
	DragRace = 2048,
	TreasureHunter = 4096,
	SPACE = 8192
}
