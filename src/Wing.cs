using UnityEngine;

/// <summary>
/// The lift a flying vehicle's wing gives; the intro swaps its coefficient while the vehicle is held.
/// </summary>
public class Wing : MonoBehaviour
{
	public float liftCoefficient = 1f;
}
