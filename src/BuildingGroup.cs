/// <summary>
/// Building group types, enables placing similar buildings by random in the city
/// </summary>
public enum BuildingGroup
{
	/// <summary>
	/// Values start at 1, so 0 names no group.
	/// </summary>
	City = 1,
	Arctic = 2
}
