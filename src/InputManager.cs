/*
 * Gathers steering input for other components from several sources. GetHorizontalInput prefers an
 * enabled Joysticks component, then the joystick passed to the On_JoystickMove callbacks, then the
 * accelerometer when useAccelerometer is set; GetVerticalInput uses the same order without
 * Joysticks. The OnButton methods set the press and click flags, and a release clears both.
 */
using UnityEngine;

public class InputManager : MonoBehaviour
{
	public bool useAccelerometer=false;
	public bool useTouchControls=false;
	public bool isPress
	{
		get{return m_pressed;}
	}
	
	public bool isClick
	{
		get{return m_click;}
	}
		
    protected MovingJoystick _currentMove;
	protected EasyJoystick m_easyJoystick;
    protected Accelerometer m_accelerometer;
	protected TouchControls m_touch;
	protected Joysticks m_joystic;
	protected bool m_pressed;
	protected bool m_click;
	
	
	void Awake()
	{
		m_accelerometer=GetComponent<Accelerometer>();
		m_touch=GetComponent<TouchControls>();
		m_joystic=GetComponent<Joysticks>();
	}
	
	public float GetHorizontalInput()
    {
		if(m_joystic!=null && m_joystic.enabled)
		{
			return m_joystic.Position.x;
		}
		
		if (_currentMove != null)
        {
            return _currentMove.joystickAxis.x;
        }
		else if (useAccelerometer && m_accelerometer.enabled)
		{
		   return m_accelerometer.Steering;
		}
        return 0;
		
    }
	
	public float GetVerticalInput()
    {
		if (_currentMove != null)
        {
            return _currentMove.joystickAxis.y;
        }
		else if(useAccelerometer && m_accelerometer.enabled)
		{
			return m_accelerometer.Steering;
		}
        return 0;
    }

	protected void On_JoystickMove(MovingJoystick move)
    {
        _currentMove = move;
    }
   
    protected void On_JoystickMoveEnd()
    {
        // With the stored joystick cleared, the getters fall back to the accelerometer or to zero.
        _currentMove = null;
    }
	
	public Vector3 Position()
	{
		// GetTouch(0) needs at least one active touch, which InputConditions reports.
		return Input.GetTouch(0).position;
	}
	
	public bool InputConditions()
	{
		return (Input.touchCount>0);
	}
	
	public void OnButtonPress()
	{
		m_pressed=true;
	}
	
	public void OnButtonClick()
	{
		m_click=true;
	}
	
	public void OnButtonRelease()
	{
		m_pressed=m_click=false;
	}
}
