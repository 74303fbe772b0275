using UnityEngine;

/// <summary>
/// Marks an accessory a minifig wears (a hat, a bag, ...); its name is the accessory's prefab name.
/// </summary>
public class MinifigAccessory : MonoBehaviour
{
}
