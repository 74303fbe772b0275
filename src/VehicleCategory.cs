using System.Collections.Generic;

/// <summary>
/// The vehicles and promotion vehicles of one VehicleType, how many are unlocked and which one is
/// next.
/// </summary>
public class VehicleCategory
{
	public List<VehicleData> vehicles = new List<VehicleData>();
	public List<VehicleData> promotions = new List<VehicleData>();
	public int count;
	public string current;

	/// <summary>
	/// The first vehicle not yet unlocked, or empty when all are.
	/// </summary>
	public string GetNextUnlockableVehicleName()
	{
		foreach (VehicleData vehicle in vehicles)
		{
			if (!vehicle.unlocked)
			{
				return vehicle.name;
			}
		}
		return string.Empty;
	}
}
