/*
 * Colours the child sprites from the assigned Shifting's Zone. Zones 1 to 3 turn sprite Zone−1
 * blue, zone 4 turns the last sprite green, zone 5 turns it red, and zone 0 turns every sprite
 * black.
 */
using UnityEngine;

public class UIShiftingLights : MonoBehaviour {
    
	public Shifting shifting;
	
	private UISprite[] m_sprites;
	
	void Awake()
	{
		m_sprites = GetComponentsInChildren<UISprite>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (shifting.Zone > 0)
		{
			if (shifting.Zone == 4)
			{
				m_sprites[m_sprites.Length-1].color = Color.green;
			}
			else if (shifting.Zone > 4)
			{
				m_sprites[m_sprites.Length-1].color = Color.red;
			}
			else
			{
				// Sprites lit in earlier zones stay blue, so the lights fill up as the zone
				// climbs.
				m_sprites[shifting.Zone-1].color = Color.blue;
			}
		}
		else
		{
			for (int i = 0; i < m_sprites.Length; i++)
			{
				m_sprites[i].color = Color.black;
			}
			
		}
	}
}
