/// <summary>
/// stringIDs to save player prefs efficiently
/// </summary>
public enum PlayerPrefSaveKeys
{
	/// <summary>
	/// One accelerometer setting for each of five play modes.
	/// </summary>
	ACCELEROMETER_POLICE,
	ACCELEROMETER_EMERGENCY,
	ACCELEROMETER_AIRPLANE,
	ACCELEROMETER_ARCTIC,
	ACCELEROMETER_SWAMP
}
