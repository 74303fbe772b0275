/// <summary>
/// Land trailer types.
/// </summary>
public enum LandTrailerType
{
	Vehicle_A = 1,
	/// <summary>
	/// Vehicle_B is 2 implicitly, so no member has the default 0.
	/// </summary>
	Vehicle_B
}
