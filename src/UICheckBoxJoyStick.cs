/*
 * Finds the scene's EasyJoystick and Accelerometer on Awake and listens for the "PauseMenu"
 * message only while enabled.
 */
using UnityEngine;

public class UICheckBoxJoyStick : MonoBehaviour
{
	private EasyJoystick joystick;
	private Accelerometer acceleromter;
	
	void Awake()
	{
		joystick = FindObjectOfType(typeof(EasyJoystick)) as EasyJoystick;
		acceleromter = FindObjectOfType(typeof(Accelerometer)) as Accelerometer;
	}
	
	void PauseMenuHandler (bool isActive)
	{
	}
	
	void OnEnable()
	{
		Messenger<bool>.AddListener("PauseMenu", PauseMenuHandler);
	}
	
	void OnDisable()
	{
		Messenger<bool>.RemoveListener("PauseMenu", PauseMenuHandler);
	}
}
