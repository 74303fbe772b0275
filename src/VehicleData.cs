using System.Collections.Generic;

/// <summary>
/// A vehicle of a category: its kind (a Vehicle.Type name such as "land" or "rail"), the parts it
/// costs, unlocked, whether it was a reward, and its customisations.
/// </summary>
public class VehicleData
{
	public string name;
	public string type;
	public int cost;
	public bool unlocked;
	public bool reward;
	public List<VehicleCustom> customs = new List<VehicleCustom>();
}
