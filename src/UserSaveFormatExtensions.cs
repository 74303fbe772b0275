/// <summary>
/// Maps a save format to its file extension; Prefs gets none, and unlisted values fall back to
/// .xml.
/// </summary>
public static class UserSaveFormatExtensions
{
	public static string GetExtentsion(this UserSaveFormat format)
	{
		switch(format)
		{
		case UserSaveFormat.Xml:
			return ".xml";
		case UserSaveFormat.Json:
			return ".json";
		case UserSaveFormat.Prefs:
			return string.Empty;
		}
		return ".xml";
	}
}
