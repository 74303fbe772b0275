using UnityEngine;

/// <summary>
/// A BuildingCategoryRefernce maintains a list of GameObjects.
/// Its useful to different levels construct their buildings
/// </summary>
public class BuildingCategoryReference : MonoBehaviour
{
	/// <summary>
	/// Filled in the inspector; nothing here checks for empty or null entries.
	/// </summary>
	public GameObject[] prefabs;
}
