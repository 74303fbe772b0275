using UnityEngine;

/// <summary>
/// The player's race car: its speed, top speed and how much it skids.
/// </summary>
public class Racer : MonoBehaviour
{
	public float speed;
	public float maxSpeed;
	public float skid;
}
