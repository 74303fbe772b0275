/*
 * Marks a place where TreasureSpawnPoints may put a treasure of the allowed flag types.
 */
using UnityEngine;

public class TreasureSpawnPoint : MonoBehaviour 
{
	public TreasureType availableTreasures;
	public bool enabledPlayerRotation = true;
}
