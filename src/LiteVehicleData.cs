/// <summary>
/// A vehicle of the lite build and whether it is unlocked.
/// </summary>
public class LiteVehicleData
{
	public string name;
	public bool unlocked;
}
