using System.Collections.Generic;

/// <summary>
/// A building lot and the items on its spots.
/// </summary>
public class BuildingItemLotData
{
	public string lotID;
	public List<BuildingItemData> items = new List<BuildingItemData>();
}
