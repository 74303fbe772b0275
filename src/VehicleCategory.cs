using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The vehicles and promotion vehicles of one VehicleType, how many are unlocked and which one is
/// next. The catalogue (Resources "GameData/Vehicles") is an XML array of these, in the form the
/// save writes them.
/// </summary>
public class VehicleCategory
{
	/// <summary>
	/// A VehicleType member's name, "Generic" for the traffic vehicles.
	/// </summary>
	public string name;
	/// <summary>
	/// Whether parts found in the city may be for this category.
	/// </summary>
	public bool allowCityPart;
	public List<VehicleData> vehicles = new List<VehicleData>();
	public List<VehicleData> promotions = new List<VehicleData>();
	/// <summary>
	/// The parts collected in this category so far; a vehicle unlocks once count reaches its cost.
	/// </summary>
	public int count;
	public string current;

	/// <summary>
	/// The categories the asset lists, none without an asset.
	/// </summary>
	public static VehicleCategory[] Load(TextAsset asset)
	{
		if (null == asset)
		{
			return new VehicleCategory[0];
		}
		return Serializer.DeserializeStringToObject<VehicleCategory[]>(asset.text);
	}

	/// <summary>
	/// Every vehicle is unlocked; promotions are unlocked by their codes, not by parts.
	/// </summary>
	public bool IsCompleted()
	{
		return string.IsNullOrEmpty(GetNextUnlockableVehicleName());
	}

	/// <summary>
	/// Adds collected parts and unlocks, as a reward, each vehicle whose cost the count reaches. A
	/// part found in the city counts like any other.
	/// </summary>
	public void AddParts(int parts, bool cityPart)
	{
		count += parts;

		foreach (VehicleData vehicle in vehicles)
		{
			if (!vehicle.unlocked && count >= vehicle.cost)
			{
				vehicle.unlocked = true;
				vehicle.reward = true;
			}
		}
		current = GetNextUnlockableVehicleName();
	}

	/// <summary>
	/// Takes the saved progress of the same category: count, current and, by position, the
	/// unlocked and reward flags of its vehicles, promotions and customisations.
	/// </summary>
	public void CopyFrom(VehicleCategory other)
	{
		count = other.count;
		current = other.current;
		CopyFrom(vehicles, other.vehicles);
		CopyFrom(promotions, other.promotions);
	}

	private static void CopyFrom(List<VehicleData> to, List<VehicleData> from)
	{
		for (int i = 0; i < to.Count && i < from.Count; i++)
		{
			to[i].unlocked = from[i].unlocked;
			to[i].reward = from[i].reward;

			for (int k = 0; k < to[i].customs.Count && k < from[i].customs.Count; k++)
			{
				to[i].customs[k].CopyFrom(from[i].customs[k]);
			}
		}
	}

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
