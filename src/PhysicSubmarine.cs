using UnityEngine;

/// <summary>
/// The player's submarine. While playing it speeds up by enginePower against its Rigidbody's drag,
/// up to MaxSpeed (less while slowed down), along its forward, turning by InputManager's horizontal
/// input while InputEnable is on. Stop holds it still; OnPositionAndOrientation glides it to a pose
/// (State is moving until it arrives); Play, or OnRotationAngle after turning it, lets it go again.
/// </summary>
public class PhysicSubmarine : PhysicsVehicleBase
{
	public float maxSpeed = 10f;
	public float turnSpeed = 90f;
	public float approachSpeed = 5f;

	private bool m_inputEnable = true;
	private bool m_stopped;
	private float m_speed;
	private float m_slowSpeed;
	private float m_slowUntil = -1f;
	private SubmarineState m_state = SubmarineState.ok;
	private Vector3 m_targetPosition;
	private Vector3 m_targetForward;
	private InputManager m_input;

	public bool InputEnable
	{
		get { return m_inputEnable; }
		set { m_inputEnable = value; }
	}

	public float MaxSpeed
	{
		get { return maxSpeed; }
	}

	public SubmarineState State
	{
		get { return m_state; }
	}

	private void Awake()
	{
		m_input = FindObjectOfType(typeof(InputManager)) as InputManager;
	}

	public void Stop()
	{
		m_stopped = true;
		m_inputEnable = false;
		m_speed = 0f;
		rigidbody.velocity = Vector3.zero;
	}

	public void Play()
	{
		m_stopped = false;
		m_inputEnable = true;
	}

	public void OnPositionAndOrientation(Vector3 position, Vector3 forward)
	{
		m_targetPosition = position;
		m_targetForward = forward;
		m_state = SubmarineState.moving;
	}

	/// <summary>
	/// Holds the speed at or below speed for duration seconds; a later call replaces the earlier.
	/// </summary>
	public void OnSlowDown(float duration, float speed)
	{
		m_slowSpeed = speed;
		m_slowUntil = Time.time + duration;
	}

	private void OnRotationAngle(Vector3 forward)
	{
		transform.rotation = Quaternion.LookRotation(forward);
		Play();
	}

	private void FixedUpdate()
	{
		if (m_state == SubmarineState.moving)
		{
			transform.position = Vector3.MoveTowards(transform.position, m_targetPosition, approachSpeed * Time.deltaTime);
			if (transform.position == m_targetPosition)
			{
				transform.rotation = Quaternion.LookRotation(m_targetForward);
				m_state = SubmarineState.ok;
			}
			return;
		}
		if (m_stopped)
		{
			return;
		}
		if (m_inputEnable && m_input)
		{
			transform.rotation = transform.rotation * Quaternion.AngleAxis(m_input.GetHorizontalInput() * turnSpeed * Time.deltaTime, Vector3.up);
		}
		float limit = Time.time < m_slowUntil ? Mathf.Min(maxSpeed, m_slowSpeed) : maxSpeed;
		m_speed = Mathf.Clamp(m_speed + (enginePower - rigidbody.drag * m_speed) * Time.deltaTime, 0f, limit);
		rigidbody.velocity = transform.forward * m_speed;
		transform.position = transform.position + rigidbody.velocity * Time.deltaTime;
	}
}
