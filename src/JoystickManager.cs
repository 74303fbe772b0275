using UnityEngine;

public class JoystickManager : MonoBehaviour {

    // Use this for initialization
    void Start()
    {
        InputManager inputManager = (FindObjectOfType(typeof(InputManager)) as InputManager);

        if (inputManager != null)
        {
            EasyJoystick easyJoystick = GetComponent<EasyJoystick>();

            if (easyJoystick != null)
            {
                easyJoystick.receiverGameObject = inputManager.gameObject;
            }
            else
            {
#if UNITY_IPHONE || UNITY_ANDROID
                Debug.LogError("[JoystickManager] Easy Joystick not found");
#endif
            }
        }
        else
        {
#if UNITY_IPHONE || UNITY_ANDROID
            Debug.LogError("[JoystickManager] Input Manager not found");
#endif
        }
    }
}
