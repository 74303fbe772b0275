using UnityEngine;

/// <summary>
/// A chest's kind; TreasureSpawnPoints keeps one prefab a kind and TreasureAnimation picks the
/// photo by it.
/// </summary>
public class Treasure : MonoBehaviour
{
	public TreasureType type;
}
