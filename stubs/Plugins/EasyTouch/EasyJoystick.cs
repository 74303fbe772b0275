// Stand-in for EasyTouch's on-screen joystick (EasyJoystick) and the move it reports (MovingJoystick).
using UnityEngine;

public class EasyJoystick : MonoBehaviour
{
}

public class MovingJoystick
{
	public Vector2 joystickAxis;
}
