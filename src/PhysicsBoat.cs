using UnityEngine;

/// <summary>
/// The swamp chase's boat; Jump is true while it is in the air.
/// </summary>
public class PhysicsBoat : MonoBehaviour
{
	public bool Jump { get; set; }
}
