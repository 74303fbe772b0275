using UnityEngine;

/// <summary>
/// The tilt input that the accelerometer inputs derive from; InputManager reads its Steering.
/// </summary>
public class Accelerometer : MonoBehaviour
{
	protected float m_steering;

	public float Steering
	{
		get { return m_steering; }
	}
}
