/// <summary>
/// A customisation of a vehicle ("&lt;vehicle&gt;_a", "&lt;vehicle&gt;_b"), its price and whether it is
/// unlocked.
/// </summary>
public class VehicleCustom
{
	public string name;
	public int cost;
	public bool unlocked;

	public void CopyFrom(VehicleCustom other)
	{
		unlocked = other.unlocked;
	}
}
