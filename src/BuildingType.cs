/// <summary>
/// building types.
/// </summary>
public enum BuildingType
{
	/// <summary>
	/// Implicit values run from Bank 0 to Diner 26. Inserting an entry renumbers every later one.
	/// </summary>
	Bank,
	ParkingHouse,
	Hospital,
	ServiceStation,
	FireStation,
	Museum,
	BikeShop,
	PizzaPlace,
	BurglarSecretHideout,
	PoliceStation,
	Hotel,
	Mansion,
	MovieTheatre,
	School,
	Scrapyard,
	Skyscraper,
	SuperMarket,
	TownHall,
	ToyShop,
	TvStudio,
	Vet,
	ArcticBase,
	Skyscraper_B,
	DrivingSchool,
	Justin,
	Bakery,
	Diner,
	/// <summary>
	/// Added after Diner so the saved ints of the buildings above keep their meaning. HIDDEN is a
	/// lot with nothing shown; None is no building type.
	/// </summary>
	HIDDEN,
	None
}
