/*
 * Treats the first touch as a floating joystick anchored where the touch began. Each physics step,
 * it turns the horizontal offset into steering, with a deadzone and sensitivity, optionally
 * blended with the road direction. Lifting or cancelling the touch zeroes the input.
 */
using UnityEngine;

[RequireComponent(typeof(PhysicsVehicleRoadController))]
public class PhysicsVehicleVirtualJoystickInput : PhysicsVehicleComponent {
	
	public float assistance = 0.0f;
	
	public bool dragging = false;
	private Vector3 origin = Vector3.zero;
	private Vector3 delta = Vector3.zero;
	
	public float threshold = 0.2f;
	public float deadzone = 0.2f;
	public float sensitivity = 1.0f;
	
	PhysicsVehicleRoadController m_roadController;

	void Awake()
	{
		m_roadController = GetComponent(typeof(PhysicsVehicleRoadController)) as PhysicsVehicleRoadController;
	}
	
	void FixedUpdate () 
	{
		assistance = Mathf.Clamp01(assistance);
		
		Vector2 joystickValue = Vector2.zero;
		
		// Full deflection is a fraction of the screen width: at 1000 px wide and threshold 0.2 it
		// is 200 px.
		float limit = Screen.width * threshold;
		
		bool touched = Input.touchCount > 0;
		
		Touch touch = touched ? Input.GetTouch(0) : new Touch();
		
		if (touched && touch.phase == TouchPhase.Began)
		{
			origin = touch.position;
			// Keeps the anchor at least limit from either edge, so full deflection is reachable in
			// both directions.
			origin.x = Mathf.Clamp(origin.x, limit, Screen.width - limit);
		}
		
		// With no touch the joystick reads as released.
		if (touched && touch.phase != TouchPhase.Canceled && touch.phase != TouchPhase.Ended)
		{
			Vector3 position = touch.position;
			// A touch 100 px right of the anchor with a 200 px limit gives 0.5.
			joystickValue.x = Mathf.Clamp((position.x - origin.x) / limit, -1, 1);
			joystickValue.y = Mathf.Clamp((position.y - origin.y) / limit, -1, 1);
			
			// delta keeps the horizontal offset in pixels, capped at limit.
			delta = joystickValue * limit;
			delta.y = 0f;
			delta = Vector3.ClampMagnitude(delta, limit);
			
			// With deadzone 0.2 and a 200 px limit, offsets under 40 px give no steering.
			if (Mathf.Abs(joystickValue.x) <= deadzone)
			{
				joystickValue.x = 0f;
			}
			
			// The value is scaled by the fixed time step, so with sensitivity 1 and a 0.02 s step,
			// full deflection steers 0.02.
			joystickValue = joystickValue * sensitivity * Time.fixedDeltaTime;
			
			dragging = true;
		}
		else
		{
			joystickValue = Vector2.zero;
			dragging = false;
		}
		
		
		vehicle.steering = joystickValue.x * (1f - assistance) + Vector3.Dot(m_roadController.targetDirection, transform.right) * assistance;
		
	}
	
}
