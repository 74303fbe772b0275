using UnityEngine;

/// <summary>
/// Marker component: a place in a district where CityEventController may put a city event.
/// </summary>
public class CityEventSpawn : MonoBehaviour {

}
