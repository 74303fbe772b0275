/// <summary>
/// The item placed on one spot of a building lot; "Empty" when none is.
/// </summary>
public class BuildingItemData
{
	public string spotID;
	public string name = "Empty";
}
