/*
 * Copies its four public clamp values onto the EasyJoystick on the same object every frame, so
 * changes made in the inspector at runtime take effect. It subscribes to the static joystick move
 * event in Start and unsubscribes in OnDestroy.
 */
using UnityEngine;

public class JoystickConfig : MonoBehaviour {
    EasyJoystick _joystick;

    public float clampXMin = 10.0f;
    public float clampXMax = 10.0f;
    public float clampYMin = 10.0f;
    public float clampYMax = 10.0f;

    void Start(){
        _joystick = GetComponent(typeof(EasyJoystick)) as EasyJoystick;
        EasyJoystick.On_JoystickMove += OnJoystickMove;
    }

    void OnDestroy(){
        EasyJoystick.On_JoystickMove -= OnJoystickMove;
    }

    void OnJoystickMove(MovingJoystick move){
    }

    void Update(){
        if(_joystick != null){
            _joystick.clampYMin = clampYMin;
            _joystick.clampYMax = clampYMax;
            _joystick.clampXMin = clampXMin;
            _joystick.clampXMax = clampXMax;
        }
    }
}
