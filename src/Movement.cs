using UnityEngine;

/// <summary>
/// A vehicle's movement; maxSpeed is the speed it goes at now, which Shifting sets and its Runner
/// moves at along the track.
/// </summary>
public class Movement : MonoBehaviour
{
	public float maxSpeed;
}
