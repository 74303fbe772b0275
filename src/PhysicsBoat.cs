using UnityEngine;

/// <summary>
/// The swamp chase's boat, the player's vehicle there; Jump is true while it is in the air.
/// </summary>
public class PhysicsBoat : PhysicsVehicleBase
{
	public bool Jump { get; set; }
}
