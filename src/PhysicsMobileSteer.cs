/*
 * Each frame, copies the scene InputManager's horizontal input straight into the vehicle's
 * steering; m_steering is never read here.
 */
using UnityEngine;

[RequireComponent(typeof(PhysicsVehicleRoadController))]
public class PhysicsMobileSteer : PhysicsVehicleComponent {
	
	InputManager m_input;
	
	public float m_steering = 1.0f;
	
	void Awake()
	{
		m_input = FindObjectOfType(typeof(InputManager)) as InputManager;
	}
	
	// Update is called once per frame
	void Update () 
	{
		vehicle.steering = m_input.GetHorizontalInput();
	}
}
