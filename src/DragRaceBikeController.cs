using UnityEngine;

/// <summary>
/// A drag race bike: its speed and the most it can reach.
/// </summary>
public class DragRaceBikeController : MonoBehaviour
{
	public float Speed { get; set; }

	public float MaxSpeed { get; set; }
}
