/*
 * Each frame, shows the first child button only while InputManager has touch controls turned off.
 */
using UnityEngine;

public class UIPowerButton : MonoBehaviour
{
	private InputManager m_input;
	private GameObject button;

	void Awake()
	{
		m_input=(InputManager)FindObjectOfType(typeof(InputManager));
		button=transform.GetChild(0).gameObject;
	}
	
	void Update()
	{
		button.SetActive(!m_input.useTouchControls);
	}
}
