/*
 * Shows the speed of the Shifting on the Player-tagged object on the attached UILabel every frame.
 * The int cast truncates the speed to a whole number, so 97.8 displays as 97.
 */
using UnityEngine;

public class UISpeedDigital : MonoBehaviour {

    private float m_speed;
    private float m_angle;
    private float m_lastAngle;
    private float m_time;
    private Shifting m_shifting;
    
    private UILabel m_label;
    
    void Awake()
    {
        GameObject p = GameObject.FindGameObjectWithTag("Player");
        if(p)
        {
            m_shifting = p.GetComponentInChildren<Shifting>();
        }
        
        m_label = GetComponent<UILabel>();
    }
    
	void Update () {
	    
        m_label.text = ((int)m_shifting.Speed).ToString();
	}
	
	
}
