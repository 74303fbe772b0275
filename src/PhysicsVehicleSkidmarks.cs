using UnityEngine;

/// <summary>
/// A vehicle's skid marks; Intensity is how hard its wheels slide.
/// </summary>
public class PhysicsVehicleSkidmarks : MonoBehaviour
{
	public float Intensity { get; set; }
}
