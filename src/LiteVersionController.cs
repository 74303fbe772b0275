/*
 * Keeps the unlocked-vehicle list in step with the user's save: the list is handed to the save
 * data on User.onWillSave, taken back on User.onDidLoad, and SetUnlockedVehicle adds or flags
 * entries in between.
 */
using System.Collections.Generic;

/// <summary>
/// The lite build's record of the vehicles the player has unlocked, kept in the user's save.
/// </summary>
public class LiteVersionController : IndestructibleSingletonBehaviour<LiteVersionController>
{
	private List<LiteVehicleData> m_vehicles = new List<LiteVehicleData>();

	protected override void OnSingletonAwake()
	{
		base.OnSingletonAwake();
		if (isSelfDestructing) return;

		User.onWillSave += HandleUserWillSave;
		User.onDidLoad += HandleUserDidLoad;
	}

	protected override void OnDestroy()
	{
		User.onWillSave -= HandleUserWillSave;
		User.onDidLoad -= HandleUserDidLoad;
		base.OnDestroy();
	}

	private void HandleUserWillSave(UserData data)
	{
		// The save data gets this same list instance, so later unlocks change what it holds.
		data.liteVehicles = m_vehicles;
	}

	private void HandleUserDidLoad(UserData data)
	{
		m_vehicles = data.liteVehicles;
	}

	public void SetUnlockedVehicle(string name)
	{
		LiteVehicleData vehicle = m_vehicles.Find(v => v.name == name);
		if (vehicle == null)
		{
			vehicle = new LiteVehicleData { name = name };
			m_vehicles.Add(vehicle);
		}
		vehicle.unlocked = true;
	}
}
