/// <summary>
/// The envelope a save is kept in: Data is the UserData XML, compressed (see Serializer.Compress).
/// </summary>
public class UserEncapsulateData
{
	public string Data;

	/// <summary>
	/// XmlSerializer requires this parameterless constructor.
	/// </summary>
	public UserEncapsulateData()
	{
	}

	public UserEncapsulateData(string data)
	{
		Data = data;
	}
}
