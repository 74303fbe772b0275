public enum TreasureType
{
	WhaleSkeleton = 1,
	ChestHideout,
	/// <summary>
	/// ChestHideout takes 2 implicitly and ShipWreck is fixed at 4, so 0 and 3 name no treasure.
	/// </summary>
	ShipWreck =4,
}

public enum VehicleType
{
	[System.ComponentModel.Description("Generic")]
	Generic,

	[System.ComponentModel.Description("Police")]
	Police,

	[System.ComponentModel.Description("Fire")]
	Fire,

	[System.ComponentModel.Description("CoastGuard")]
	CoastGuard,

	[System.ComponentModel.Description("Airport")]
	Airport,

	[System.ComponentModel.Description("GreatVehicle")]
	GreatVehicle,

	[System.ComponentModel.Description("Arctic")]
	Arctic,

	[System.ComponentModel.Description("Train")]
	Train,

	[System.ComponentModel.Description("Swamp")]
	Swamp,

	[System.ComponentModel.Description("Demolition")]
	Demolition,

	[System.ComponentModel.Description("DeepSea")]
	DeepSea,

	/// <summary>
	/// The member name is SPACE but its description reads Space, so text taken from the name and
	/// from the description differ.
	/// </summary>
	[System.ComponentModel.Description("Space")]
	SPACE,
}

/// <summary>
// Enumerates the train types that are available for driving.  This value is a bit
// mask with the flagged values corresponding to that train type being drivable.
/// </summary>
public enum TrainType
{
	Passenger_A = 1,
	Passenger_B = 2,
	Passenger_C = 4,
	Freigth_A = 8,
	Freigth_B = 16,
	Freigth_C = 32
}

/// <summary>
/// Used in the pseudo-merge mesh to specify which marker color the decal should use
/// to compute it's UV.
/// </summary>
[System.Flags]
public enum TrackDecorationLayer
{
	White = 0,
	Blue = 1,
	Red = 2,
	Green = 3,
	Yellow = 4,
}
