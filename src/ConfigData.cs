using System;

/// <summary>
/// When the endpoint document was cached and for how long it stays valid, saved as XML beside it.
/// </summary>
[Serializable]
public class ConfigData
{
	/// <summary>Seconds, from the document's Cache-Control max-age.</summary>
	public int maxAge;
	public DateTime dateTime;
}
