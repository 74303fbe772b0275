/*
 * Switches this object's control scheme between tilt or touch input and an on-screen joystick,
 * according to a saved PlayerPrefs flag. Awake caches the sibling components and the scene
 * InputManager, and subscribes to messages. Start switches every control off; controls come back
 * only when an ApplyControlChanges message arrives or the pause menu closes, either of which calls
 * Activate. Activate reads the flag, which defaults to 1 for tilt or touch, enables that side and
 * disables the other. Opening the pause menu calls Desactivate, which switches everything off.
 */
using UnityEngine;

public class SwapControls : MonoBehaviour {

    public PlayerPrefSaveKeys key;
	
	Accelerometer m_accelerometer;
	TouchControls m_touch;
	Joysticks m_joystick;
	EasyJoystick m_easyJoystick;
	InputManager m_input;
	bool _accelerometer = false;

    /// <summary>
    /// Set in Awake; a derived class can clear it to make Activate change nothing beyond
    /// re-enabling the InputManager.
    /// </summary>
    protected bool m_activated = false;

    protected virtual void Awake()
    {
        Messenger.AddListener("ApplyControlChanges", Activate);
        Messenger<bool>.AddListener("PauseMenu", OnPauseMenu);

        m_accelerometer = GetComponent(typeof(Accelerometer)) as Accelerometer;
        m_joystick = GetComponent(typeof(Joysticks)) as Joysticks;
		m_touch = GetComponent(typeof(TouchControls)) as TouchControls;
        m_activated = true;

        m_input = FindObjectOfType(typeof(InputManager)) as InputManager;
    }

    protected void Start()
    {
        // Desactivate runs before any Activate, so it must find the EasyJoystick itself.
        Desactivate();
    }

    public void Activate()
    {
        // The key is the enum member's name; the default of 1 selects tilt or touch on a first
        // run.
        _accelerometer = (PlayerPrefs.GetInt(key.ToString(), 1) == 1) ? true : false;
		// Looked up on every activation because the EasyJoystick is found in the scene rather than
		// on this object.
		m_easyJoystick = FindObjectOfType(typeof(EasyJoystick)) as EasyJoystick;

        if (m_input)
        {
            m_input.enabled = true;
        }

        // Nothing changes unless the object has tilt or touch controls and a joystick of either
        // kind exists.
        if (m_accelerometer || m_touch)
        {
            if(m_joystick || m_easyJoystick)
            {
                // The joystick branch needs the flag at 0 and no TouchControls, so an object with
                // TouchControls always takes the tilt or touch branch, whatever the flag says.
                if (_accelerometer == false && m_touch==null)
                {
                    if (m_activated)
                    {
						if(m_accelerometer)
						{
							// The chained assignment clears both the component and the cached
							// flag.
							m_accelerometer.enabled = _accelerometer = false;
                            if (m_input) m_input.useAccelerometer = false;
						}
						else if(m_touch)
						{
                            if (m_input) m_input.useTouchControls = false;
							m_touch.enabled = false;
						}
						
                        if (m_joystick)
                        {
                            // When combined, the Joysticks component sits alongside tilt and
                            // EasyJoystick is the joystick-mode control; otherwise Joysticks
                            // itself is the joystick-mode control.
                            if (combineAcceleromterAndJoystics)
                            {
                                m_joystick.enabled = false;

                                if (m_easyJoystick)
                                {
                                    m_easyJoystick.enable = true;
                                }
                            }
                            else
                            {
                                m_joystick.enabled = true;
                            }
                        }
						else
						{
							// Reached only with m_joystick null, and the check above then
							// guarantees m_easyJoystick is non-null.
							m_easyJoystick.enable = true;
						}
                    }
                }
                else
                {
                    if (m_activated)
                    {
						// Tilt or touch mode keeps the screen awake; the joystick branch leaves
						// the timeout as it is.
						Screen.sleepTimeout = SleepTimeout.NeverSleep;
						if(m_accelerometer)
						{
							m_accelerometer.enabled = _accelerometer = true;
                            if (m_input) m_input.useAccelerometer = true;
						}
						else if(m_touch)
						{
                            if (m_input) m_input.useTouchControls = true;
							m_touch.enabled = true;
						}

						if (m_joystick)
						{
                            if (combineAcceleromterAndJoystics)
                            {
                                m_joystick.enabled = true;

                                if (m_easyJoystick)
                                {
                                    m_easyJoystick.enable = false;
                                }
                            }
                            else
                            {
                                m_joystick.enabled = false;
                            }
						}
						else
						{
							m_easyJoystick.enable = false;
						}
                    }
                }
            }
        }
    }

    void OnPauseMenu(bool e)
    {
        if (e)
        {
            Desactivate();
        }
        else
        {
            Activate();
        }
    }

    public void Desactivate()
    {
		_accelerometer = false;

        if (m_accelerometer)
        {
            m_accelerometer.enabled = false;
        }

		if(m_touch)
		{
			m_touch.enabled = false;
		}

        if (m_joystick)
        {
            m_joystick.enabled = false;
        }

		// Lets the first Desactivate from Start find the EasyJoystick before Activate has ever
		// cached it.
		if(m_easyJoystick==null)
		{
			m_easyJoystick = FindObjectOfType(typeof(EasyJoystick)) as EasyJoystick;
		}

        if (m_easyJoystick)
        {
            m_easyJoystick.enable = false;
        }
    }

    protected virtual void OnDestroy()
    {
        Messenger.RemoveListener("ApplyControlChanges", Activate);
        Messenger<bool>.RemoveListener("PauseMenu", OnPauseMenu);
    }

    /// <summary>
    /// Changes which joystick component each branch enables; see the branches in Activate.
    /// </summary>
    public bool combineAcceleromterAndJoystics = false;
}
