/*
 * Turns player input into upshift requests. Releasing Space, or rpm reaching within 1 of MaxRPM,
 * calls GameInput on this object's Shifting, which ignores the request while its window is closed.
 */
using UnityEngine;

[RequireComponent(typeof(Shifting))]
public class ShiftingInput : MonoBehaviour
{
    private Shifting m_shifting;

    void Awake()
    {
        m_shifting = GetComponent<Shifting>();
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Space) || m_shifting.Rpm >= m_shifting.MaxRPM -1.0f)
        {
            ShiftUp();
        }
    }

    public void ShiftUp()
    {
        m_shifting.GameInput(Shifting.ShiftingActions.Up);
    }
}
