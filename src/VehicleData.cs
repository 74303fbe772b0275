using System.Collections.Generic;

/// <summary>
/// A vehicle of a category: unlocked, whether it was a reward, and its customisations.
/// </summary>
public class VehicleData
{
	public string name;
	public bool unlocked;
	public bool reward;
	public List<VehicleCustom> customs = new List<VehicleCustom>();
}
