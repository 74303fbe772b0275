/*
 * Turns sideways device tilt into a smoothed steering value, reduced by assistance.
 */
using UnityEngine;

public class PhysicBoatAccelerometerInput : Accelerometer
{	
	public float assistance=0;
    private float lastAcceleration=0f;
	public float maxAngle=30.0f;
	public float smooth=10f;

	void Update()
	{
        assistance=Mathf.Clamp01(assistance);
		float acceleration=Input.acceleration.x;
		acceleration=Mathf.Clamp(acceleration,-maxAngle*0.01f,maxAngle*0.01f);
		// Maps the clamped tilt to -1..1 for any maxAngle: with 30, tilt 0.3 gives 0.3*10/3 = 1.
		float convertedInput=acceleration*10f/(maxAngle*0.1f);
		convertedInput=Mathf.Lerp(lastAcceleration,convertedInput,smooth*Time.deltaTime);
		m_steering=convertedInput*(1-assistance);
        lastAcceleration = convertedInput;
	}
}
