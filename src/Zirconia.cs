/// <summary>
/// Wraps a Java license-checking object reached through Unity's Android bridge, built in the
/// constructor from a game object name and then driven by calling its methods by name. The integer
/// constants are named status codes, with zero as success.
/// </summary>
public class Zirconia
{
	public const int EZIRCONIA_APPLICATION_MODIFIED = 82;
	
	public const int EZIRCONIA_CANNOT_CHECK = 31;

	public const int EZIRCONIA_CLIENT_MISMATCH = 21;

	public const int EZIRCONIA_INVALID_VALUE = 23;

	public const int EZIRCONIA_KEY_CREATION_FAILED = 81;

	public const int EZIRCONIA_LICENSE_MISMATCH = 50;

	public const int EZIRCONIA_NOT_PURCHASED = 11;

	public const int EZIRCONIA_RECEIVE_FAILED = 61;

	public const int EZIRCONIA_SEND_FAILED = 62;

	public const int EZIRCONIA_SERVER_MISMATCH = 71;

	public const int EZIRCONIA_SUCCESS = 0;

	public const int EZIRCONIA_VERSION_MISMATCH = 22;

	private bool ignoreAdClass;

	private UnityEngine.AndroidJavaObject zirconia;

	public Zirconia(string gameObjectName)
	{
		// When ignoreAdClass is true no Java object is made, and CheckLicense likewise does
		// nothing.
		if (!this.ignoreAdClass)
		{
			this.zirconia = new UnityEngine.AndroidJavaObject("com.lego.city.my_city", new object[]
			{
                gameObjectName
			});
		}
	}

	public void CheckLicense(bool checkLocalOnly, bool dontUseThread)
	{
		if (!this.ignoreAdClass)
		{
			this.zirconia.Call("checkLicense", new object[]
			{
				checkLocalOnly,
				dontUseThread
			});
		}
	}

	/// <summary>
	/// This and the methods below skip the ignoreAdClass check and call the Java object directly.
	/// </summary>
	public void Teminate()
	{
		this.zirconia.Call("destroy", new object[0]);
	}

	public bool IsWorking()
	{
		return this.zirconia.Call<bool>("isWorking", new object[0]);
	}

	public bool DeleteLicense()
	{
		return this.zirconia.Call<bool>("deleteLicense", new object[0]);
	}

	public void SetBogusIMEI(string bogusIMEI)
	{
		this.zirconia.Call("setBogusIMEI", new object[]
		{
			bogusIMEI
		});
	}
}
