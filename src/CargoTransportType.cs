/// <summary>
/// how is cargo transported
/// </summary>
public enum CargoTransportType
{
	/// <summary>
	/// Truck is 0, the default for an unset value.
	/// </summary>
	Truck,
	Trailer
}
