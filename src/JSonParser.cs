using LitJson;

/// <summary>
/// Reads JSON text that holds an object, through LitJson.
/// </summary>
public static class JSonParser
{
	/// <summary>
	/// Throws a JsonException on text that is not JSON or not an object.
	/// </summary>
	public static JsonObject Parse(string text)
	{
		JsonData data = JsonMapper.ToObject(text);
		if (!data.IsObject)
		{
			throw new JsonException("Not a JSON object: " + text);
		}
		return new JsonObject(data);
	}
}
