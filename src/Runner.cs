using UnityEngine;

/// <summary>
/// A runner along a track. The level audio reads how far it is off the track's centre line.
/// </summary>
public class Runner : MonoBehaviour
{
	public float offset;
}
