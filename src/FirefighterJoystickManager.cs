/*
 * Points the attached EasyJoystick's receiver at the scene's WaterControls object on Awake.
 */
using UnityEngine;

public class FirefighterJoystickManager : MonoBehaviour {

    void Awake()
    {
        GetComponent<EasyJoystick>().receiverGameObject = (FindObjectOfType(typeof(WaterControls)) as WaterControls).transform.gameObject;
    }
    
    
}
