/// <summary>
/// A customisation of a vehicle and whether it is unlocked.
/// </summary>
public class VehicleCustom
{
	public bool unlocked;

	public void CopyFrom(VehicleCustom other)
	{
		unlocked = other.unlocked;
	}
}
