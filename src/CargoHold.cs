using UnityEngine;

/// <summary>
/// The airport minigame's hold: the cargo it carries.
/// </summary>
public class CargoHold : MonoBehaviour
{
	public int cargo;
}
