using UnityEngine;

/// <summary>
/// The garage's turning platform; the vehicle on show stands on it as its child.
/// </summary>
public class GarageCirclePlatform : MonoBehaviour
{
	/// <summary>
	/// The platform's first child, null when it is empty.
	/// </summary>
	public GameObject GetCurrentVehicle()
	{
		return transform.childCount > 0 ? transform.GetChild(0).gameObject : null;
	}
}
