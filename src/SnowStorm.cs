using UnityEngine;

/// <summary>
/// The arctic level's storm. Progress goes from 0 to 1 as it builds up.
/// </summary>
public class SnowStorm : MonoBehaviour
{
	public float Progress { get; set; }
}
