/*
 * Turns this transform as an rpm needle for the Shifting on the Player-tagged object. Rpm is
 * divided by MaxRPM and mapped linearly to an angle, so 0 gives 50 degrees and full rpm gives
 * −170.
 */
using UnityEngine;

public class UIRpmMeter : MonoBehaviour 
{
    private float m_speed;
    private float m_angle;
    private float m_lastAngle;
    private float m_time;
    private Shifting m_shifting;
    
    private float currentRpm;
    private float time;
    private float init;
    private bool first;
    
    void Awake()
    {
        GameObject p = GameObject.FindGameObjectWithTag("Player");
        if(p)
        {
            m_shifting = p.GetComponentInChildren<Shifting>();
        }
        
    }
     
	void Update () 
 	{
        if(m_shifting)
        {
            // The reading is held at zero rpm or during a shift pause, so the needle keeps its
            // last value.
            if(m_shifting.Rpm > 0 && !m_shifting.IsOnshift ) 
            {       
                currentRpm = m_shifting.Rpm/m_shifting.MaxRPM;
            }
            
            m_angle = currentRpm * -220 + 50;
            // The blend factor is the gearbox's gear clock, which is reset on each shift and
            // clamped to 1 by Lerp. The needle therefore stays still just after a shift and then
            // tracks directly.
            m_angle = Mathf.Lerp(m_lastAngle, m_angle, m_shifting.CurrentTime);
            transform.localRotation = Quaternion.AngleAxis(m_angle, Vector3.forward);
            m_lastAngle = m_angle;
       }
	}
 }
