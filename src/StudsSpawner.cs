using UnityEngine;

/// <summary>
/// Where a level's studs come from; TreasureCollector keeps a place for one and calls nothing on it.
/// </summary>
public class StudsSpawner : MonoBehaviour
{
}
