/// <summary>
/// flag style, so we can use types for textures and so on. increment by 
/// power of 2 to cover all
/// </summary>
public enum CargoType
{
	/// <summary>
	/// One bit each, so a combination such as Green|Red (5) fits in one value.
	/// </summary>
	Green = 1,
	Yellow = 2,
	Red = 4
}
