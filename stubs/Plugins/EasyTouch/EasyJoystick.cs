// Stand-in for EasyTouch's on-screen joystick (EasyJoystick) and the move it reports (MovingJoystick).
using UnityEngine;

/// <summary>
/// A round joystick zone on the screen. A touch that begins in the zone takes the joystick; while it
/// is held off the centre each frame reports the move (the static On_JoystickMove event and, with a
/// receiver, its On_JoystickMove message), and lifting it sends On_JoystickMoveEnd. The clamps bound
/// a transform the joystick would drive directly; none is driven here, so they are only held.
/// </summary>
public class EasyJoystick : MonoBehaviour
{
	public delegate void JoystickMoveHandler(MovingJoystick move);

	public static event JoystickMoveHandler On_JoystickMove;

	/// <summary>Shown and taking touches.</summary>
	public bool enable = true;
	public GameObject receiverGameObject;
	/// <summary>The zone's centre and radius, in screen pixels.</summary>
	public Vector2 joystickCenter = new Vector2(150f, 150f);
	public float zoneRadius = 100f;

	public float clampXMin;
	public float clampXMax;
	public float clampYMin;
	public float clampYMax;

	private int m_finger = -1;

	void Update()
	{
		Touch? touch = Held();
		if (touch == null || !enable)
		{
			if (m_finger != -1) Send("On_JoystickMoveEnd", new MovingJoystick());
			m_finger = -1;
			return;
		}
		m_finger = touch.Value.fingerId;
		Vector2 offset = (touch.Value.position - joystickCenter) * (1f / zoneRadius);
		float length = offset.magnitude;
		if (length == 0f) return;
		MovingJoystick move = new MovingJoystick();
		move.joystickAxis = length > 1f ? offset * (1f / length) : offset;
		if (On_JoystickMove != null) On_JoystickMove(move);
		Send("On_JoystickMove", move);
	}

	/// <summary>The joystick's finger while it stays down, else a touch beginning in the zone.</summary>
	private Touch? Held()
	{
		for (int i = 0; i < Input.touchCount; i++)
		{
			Touch t = Input.GetTouch(i);
			if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) continue;
			if (m_finger == -1 ? t.phase == TouchPhase.Began && (t.position - joystickCenter).magnitude <= zoneRadius : t.fingerId == m_finger)
				return t;
		}
		return null;
	}

	private void Send(string message, MovingJoystick move)
	{
		if (receiverGameObject != null) receiverGameObject.SendMessage(message, move, SendMessageOptions.DontRequireReceiver);
	}
}

public class MovingJoystick
{
	public Vector2 joystickAxis;
}
