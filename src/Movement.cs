using UnityEngine;

/// <summary>
/// A vehicle's movement; maxSpeed is the speed it may go at now, which Shifting sets.
/// </summary>
public class Movement : MonoBehaviour
{
	public float maxSpeed;
}
