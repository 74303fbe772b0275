using System;
using System.Collections.Generic;

/// <summary>
/// The player's save, written by XmlSerializer and LitJson. Dictionaries are kept as parallel key
/// and value lists. Every list and array exists when new, and wins and minigameTutorial have one
/// slot for each JobType.
/// </summary>
public class UserData
{
	public int studs;
	public int lifetimeStuds;
	public int[] wins = new int[Enum.GetValues(typeof(JobType)).Length];
	public bool[] minigameTutorial = new bool[Enum.GetValues(typeof(JobType)).Length];
	public TutorialStage tutorialStage;
	public string lastCompletedJob;
	public string lastCompletedLevel;

	public List<string> activePromos = new List<string>();
	public List<string> buildingKeys = new List<string>();
	public List<int> buildingValues = new List<int>();
	public List<string> neighborhoodKeys = new List<string>();
	public List<bool> neighborhoodValues = new List<bool>();
	public List<string> minifigKeys = new List<string>();
	public List<bool> minifigValues = new List<bool>();
	public List<string> promoKeys = new List<string>();
	public List<bool> promoValues = new List<bool>();

	public List<CompletedData> completed = new List<CompletedData>();
	public List<MissionData> missions = new List<MissionData>();
	public CustomMinifigData[] customMinifigs = new CustomMinifigData[0];
	public List<LiteVehicleData> liteVehicles = new List<LiteVehicleData>();
	public VehicleCategory[] vehicleCategories = new VehicleCategory[0];
	public List<BuildingItemLotData> buildingItemLots = new List<BuildingItemLotData>();
}
