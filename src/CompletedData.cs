/// <summary>
/// A job level the player has completed.
/// </summary>
public class CompletedData
{
	public string job;
	public string level;

	public bool CompareWith(CompletedData other)
	{
		return job == other.job && level == other.level;
	}
}
