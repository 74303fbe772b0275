using UnityEngine;

/// <summary>
/// The direction the road runs where the vehicle is; the inputs' assistance steers toward it. It is
/// the heading the vehicle starts on until the road sets another.
/// </summary>
public class PhysicsVehicleRoadController : MonoBehaviour
{
	public Vector3 targetDirection;

	void Awake()
	{
		targetDirection = transform.forward;
	}
}
