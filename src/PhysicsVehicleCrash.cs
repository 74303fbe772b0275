using UnityEngine;

/// <summary>
/// The vehicle's crash handling; the intro turns it off while the vehicle is held.
/// </summary>
public class PhysicsVehicleCrash : MonoBehaviour
{
}
