using LitJson;

/// <summary>
/// A parsed JSON object; its members are LitJson's data.
/// </summary>
public class JsonObject
{
	public readonly JsonData data;

	public JsonObject(JsonData data)
	{
		this.data = data;
	}
}
