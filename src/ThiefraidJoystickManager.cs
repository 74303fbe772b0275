/*
 * On Awake, routes the attached EasyJoystick's events to the CharacterMovement object.
 */
using UnityEngine;

public class ThiefraidJoystickManager : MonoBehaviour {
	
	void Awake()
	{
		GetComponent<EasyJoystick>().receiverGameObject = (FindObjectOfType(typeof(CharacterMovement)) as CharacterMovement).gameObject;
	}
}
