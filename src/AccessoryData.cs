/// <summary>
/// An accessory a minifig wears, by its prefab name.
/// </summary>
public class AccessoryData
{
	public string name;

	public AccessoryData(string name)
	{
		this.name = name;
	}
}
