/// <summary>
/// how is cargo loaded?
/// </summary>
public enum CargoLoadingType
{
	/// <summary>
	/// Implicit values: Crane 0, Farmer 1, Forklift 2.
	/// </summary>
	Crane,
	Farmer,
	Forklift
}
