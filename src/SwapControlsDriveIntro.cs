/*
 * Keeps a SwapControls vehicle's steering off until the "CompleteDriveIntro" message arrives, then
 * enables it and calls Activate. The listener is removed before the base class cleans up.
 */
using UnityEngine;

[RequireComponent(typeof(PhysicsMobileSteer))]
[RequireComponent(typeof(PhysicsVehicleAccelerometerInput))]
public class SwapControlsDriveIntro : SwapControls 
{
	public PhysicsMobileSteer joystick;

	protected override void Awake()
	{
		base.Awake();
		
		Messenger.AddListener("CompleteDriveIntro", OnCompleteDriveIntro);
		
		// Overwrites any inspector value with the required component on this object.
		joystick = GetComponent<PhysicsMobileSteer>();
		

		m_activated = false;
		joystick.enabled = false;			
	}
	
	void OnCompleteDriveIntro()
	{
		m_activated = true;
		joystick.enabled = true;
				
		Activate();
	}
	
	protected override void OnDestroy()
	{
		Messenger.RemoveListener("CompleteDriveIntro", OnCompleteDriveIntro);
		
		base.OnDestroy();
	}
}
