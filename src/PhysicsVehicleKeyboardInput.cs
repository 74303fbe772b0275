/*
 * Turns keyboard axes into vehicle steering and, when enabled, throttle. Steering either eases
 * toward the raw axis or ramps at a fixed rate and recentres by itself. Steering can also be
 * blended with the road controller's target direction.
 */
using UnityEngine;

[RequireComponent(typeof(PhysicsVehicleRoadController))]
public class PhysicsVehicleKeyboardInput : PhysicsVehicleComponent {
	
	public bool throttle = false;
    public float smooth = 5.0f;
	public float assistance = 0;
    public float turnSpeed = 0.5f;
	public bool steering = true;
	public bool reverse = true;
	public bool useSmoothing = false;
	
	// source script
	PhysicsVehicleRoadController m_roadController;
	
	// input values
	float m_steering = 0;	    // -1~1
	
	void Awake()
	{
		m_roadController = this.gameObject.GetComponent(typeof(PhysicsVehicleRoadController)) as PhysicsVehicleRoadController;
	}
	
	void OnDisable()
	{
		// Resets only the channels this component drives, so another input left in charge is not
		// overwritten.
		if (steering) vehicle.steering = 0;
		if (throttle) vehicle.throttle = 0;
	}
	
	void Update()
	{
		if (useSmoothing)
		{
			m_steering = Mathf.Lerp(m_steering, Input.GetAxisRaw("Horizontal"), smooth * Time.deltaTime);
		}
		else
		{
			if (Input.GetAxisRaw("Horizontal") != 0)
				m_steering = Mathf.Clamp(m_steering + Input.GetAxisRaw("Horizontal") * (Time.deltaTime / turnSpeed), -1, 1);
			else 
			{
				// With no key held, steering returns toward centre at the same rate, and the clamp
				// stops it at 0 instead of crossing over.
				if (m_steering > 0) m_steering = Mathf.Clamp(m_steering - Time.deltaTime / turnSpeed, 0, 1);
				else if (m_steering < 0) m_steering = Mathf.Clamp(m_steering + Time.deltaTime / turnSpeed, -1, 0);
			}
		}
				
		// Clamped every frame so an inspector value outside 0..1 cannot overweight either source.
		assistance = Mathf.Clamp01(assistance);
		
		if (steering)
            vehicle.steering = m_steering * (1f - assistance) + Vector3.Dot(m_roadController.targetDirection, transform.right) * assistance;
		
		if (throttle)
		{
			if (!reverse)
			{
				// When moving backwards with reverse off, forward-only throttle is allowed and the
				// backward velocity is cancelled; at rest the normalized velocity is zero, so this
				// test fails and the else branch passes the axis through unchanged.
				if (Vector3.Dot(rigidbody.velocity.normalized, transform.forward) < 0)
				{
					vehicle.throttle = Mathf.Clamp01(Input.GetAxis("Vertical"));
					rigidbody.velocity = Vector3.zero;
				}
				else
				{
					vehicle.throttle = Input.GetAxis("Vertical");
				}
			}
			else
			{
				vehicle.throttle = Input.GetAxis("Vertical");
			}
		}
	}
}
