/// <summary>
/// A city mission the player has done.
/// </summary>
public class MissionData
{
	public string id;

	public bool CompareWith(MissionData other)
	{
		return id == other.id;
	}
}
