/// <summary>
/// Where User keeps the save: PlayerPrefs (compressed XML in an envelope), or a file in the data
/// folder as XML or JSON.
/// </summary>
public enum UserSaveFormat
{
	Prefs,
	Xml,
	Json
}
