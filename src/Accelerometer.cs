using UnityEngine;

/// <summary>
/// The tilt input that the accelerometer inputs derive from; InputManager reads its Steering. On its
/// own it turns the device's sideways tilt into steering; the inputs derived from it replace that
/// with an Update of their own.
/// </summary>
public class Accelerometer : MonoBehaviour
{
	/// <summary>The sideways tilt (Input.acceleration.x, about 30 degrees) that gives full steering.</summary>
	protected const float FULL_TILT = 0.3f;

	protected float m_steering;

	public float Steering
	{
		get { return m_steering; }
	}

	void Update()
	{
		m_steering = Mathf.Clamp(Input.acceleration.x / FULL_TILT, -1f, 1f);
	}
}
