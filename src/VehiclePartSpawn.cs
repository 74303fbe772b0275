using UnityEngine;

/// <summary>
/// Marker component; only its transform position is used when placing parts.
/// </summary>
public class VehiclePartSpawn : MonoBehaviour {
	
}
