/// <summary>
/// How a minifig is dressed: the name of its body material and the accessories it wears.
/// </summary>
public class MinifigData
{
	public string material;
	public AccessoryData[] accessories;

	public MinifigData(string material, AccessoryData[] accessories)
	{
		this.material = material;
		this.accessories = accessories;
	}
}
