using UnityEngine;

/// <summary>
/// The base of the parts that drive a PhysicsVehicle on the same object, through vehicle.
/// </summary>
[RequireComponent(typeof(PhysicsVehicle))]
public class PhysicsVehicleComponent : MonoBehaviour
{
	private PhysicsVehicle m_vehicle;

	/// <summary>Looked up on first use, so subclasses keep their own Awake.</summary>
	public PhysicsVehicle vehicle
	{
		get
		{
			if (m_vehicle == null) m_vehicle = GetComponent<PhysicsVehicle>();
			return m_vehicle;
		}
	}
}
