using UnityEngine;

/// <summary>
/// The base of the player's physics vehicles: enginePower drives it forward.
/// </summary>
public class PhysicsVehicleBase : MonoBehaviour
{
	public float enginePower = 10f;
}
