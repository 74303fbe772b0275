/*
 * Reduces a held mouse or touch to the inherited m_position. It is (1,1) on the right half of the
 * screen, (-1,-1) on the left, and zero when nothing is pressed.
 */
using UnityEngine;

public class VirtualJoytickTreasureHunter : Joysticks 
{
	public float threshold = 0.2f;
	public float deadzone = 0.2f;
	public float sensitivity = 1;
	public float range = 16;
	public float angle = 30;
	public float acceleration = 10;
	public float maxRotation = 45;
		
	public bool dragging = false;
	private Runner m_runner;
				
	void Awake()
	{
		m_runner = GetComponent<Runner>();
	}
	
	void Update()
	{		
		Vector2 direction = Vector2.zero;
		
		if(Input.GetMouseButton(0))
		{
			m_position = Input.mousePosition;
			// A press exactly at the screen's midpoint is not greater than half its width, so it
			// counts as left.
			if(m_position.x > Screen.width * 0.5f)
			{
				m_position = Vector2.one;
			}
			else
			{
				m_position = -Vector2.one;
			}
		}
		else
		{
			m_position = Vector2.zero;
		}
	}
}
