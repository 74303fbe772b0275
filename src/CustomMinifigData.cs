using System.Collections.Generic;

/// <summary>
/// A minifig the player put together: the names of the parts chosen. With none chosen it is the
/// default minifig.
/// </summary>
public class CustomMinifigData
{
	public List<string> parts = new List<string>();

	public bool IsDefault()
	{
		return parts.Count == 0;
	}
}
