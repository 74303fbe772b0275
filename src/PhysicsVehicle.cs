using UnityEngine;

/// <summary>
/// A physics vehicle driven by its inputs: steering from -1 (full left) to 1 (full right), throttle
/// from -1 (reverse) to 1 (full ahead).
/// </summary>
public class PhysicsVehicle : PhysicsVehicleBase
{
	public float steering;
	public float throttle;
}
