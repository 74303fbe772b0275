/*
 * Drives a Shifting component automatically. While shifting is allowed, it picks one target rpm
 * and then requests an upshift as soon as the live rpm reaches that target. With probability
 * purcentSuccess the target lies within one bounds below the gear's goal, which grades as Perfect
 * or Good. Otherwise it falls one to three bounds below, which grades as Bad or VeryBad.
 */
using UnityEngine;

[RequireComponent(typeof(Shifting))]
public class AIShifting : MonoBehaviour 
{
    private Shifting m_shifting;
    private float m_rpm;

    public float purcentSuccess = 0.3f;

    void Awake()
    {
        m_shifting = GetComponent<Shifting>();
    }

    void Update() 
    {
        if (m_shifting.EnableShift)
        {
            float result = Random.Range(0.0f, 1.0f);
            // Zero means no target is pending. It is reset after each upshift request, so the next
            // window draws a fresh target.
            if (m_rpm == 0)
            {
                if (result <= purcentSuccess)
                {
                    m_rpm = Random.Range((m_shifting.RPMGoal - m_shifting.bounds),
                                            m_shifting.RPMGoal);
                }
                else
                {
                    m_rpm = Random.Range((m_shifting.RPMGoal - m_shifting.bounds * 3),
                                            (m_shifting.RPMGoal - m_shifting.bounds));
                }
            }
            else
            {
                if (m_shifting.Rpm >= m_rpm)
                {
                    m_rpm = 0;
                    m_shifting.GameInput(Shifting.ShiftingActions.Up);
                }
            }
        }
    }
}
