using UnityEngine;

/// <summary>
/// A piece of an ArcTrack: it runs from its own position along its forward for its length.
/// </summary>
public class Arc : MonoBehaviour
{
	public float length;
}
