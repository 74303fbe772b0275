using UnityEngine;

/// <summary>
/// The fire hose: its EasyTouch joystick's moves aim it, from -1 to 1 across and up the screen, and
/// it comes back to the centre when the joystick is let go.
/// </summary>
public class WaterControls : MonoBehaviour
{
	public Vector2 aim = Vector2.zero;

	void On_JoystickMove(MovingJoystick move)
	{
		aim = move.joystickAxis;
	}

	void On_JoystickMoveEnd()
	{
		aim = Vector2.zero;
	}
}
