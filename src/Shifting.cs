/*
 * Simulates a bike gearbox. In each gear, rpm and speed ease from a start value toward a ceiling
 * over that gear's timeShift seconds, and the speed is written to Movement.maxSpeed every physics
 * step. Go starts the run in gear index 1 and launches ShiftingTiming, which watches rpm around
 * the gear's goal, opens the shift window and counts zones. GameInput shifts up only while that
 * window is open, and it turns the closeness of rpm to the goal into a faster clock or a frozen
 * clock. The AI, the player input and the UI read the public properties.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(Movement))]
public class Shifting : MonoBehaviour 
{
	public Interpolate.Function ease;

	public enum ShiftingActions
    {
		Up,
		Neutre,
		Down 
	}
    
    public enum ShiftingState
    {
        Perfect,
        Good,
        Bad,
        VeryBad
    }

    //variable
	public Interpolate.EaseType easeType = Interpolate.EaseType.EaseOutCirc;
    
    public float bounds = 0.5f;
    public float bonus = 5.0f;
    public float badTime = 1.0f;
    public float veryBadTime = 2.0f;
    public float boost = 20;
    public float boostDuration = 3.0f;
    
    /// <summary>
    /// These per-gear tables are indexed by m_shift, and rpmTab's length caps the index for all of
    /// them, so they must be at least as long as rpmTab.
    /// </summary>
    public float[] timeShift = { 4,6,10,11.5f,13};
    public float[] shiftRpmGoal = { 6,6.5f,7.5f,8,7.5f};
    public float[] rpmTab = { 1,3.5f,5f,5f,5f };
    public float[] speedTab = { 30,45,98,168,223 };

    private Movement m_movement;
    private ShiftingState m_state;

	private float m_rpm;
    
    private float m_rpmMax = 9.0f;
    
    /// <summary>
    /// Counts from 0 to 5 as rpm climbs through the bands around the goal, and 0 means rpm is
    /// outside the shift window.
    /// </summary>
    private int m_shiftingZone;

    private float m_time;
    private float m_easedTime;
	private float m_currentSpeed;
	private float m_currentRpm;
	private float m_lastAngle, m_angle;
	
    private float m_speed;
    
	private float m_speedAtShift;

    /// <summary>
    /// These multiply how fast the gear clock runs: m_boost comes from UseBoost and m_bonus from a
    /// Perfect shift.
    /// </summary>
    private float m_boost = 1.0f;
	private float m_bonus = 1.0f;
	private int m_shift;
    
    private bool m_enableToShift;
    private bool m_start;
    private bool m_onshift;

    public float CurrentTime { get { return m_time; } }
    public float Speed { get { return m_currentSpeed; } }
    public float Rpm { get { return m_currentRpm; } }
    public float Shift { get { return m_shift; } }

    public ShiftingState State { get { return m_state; } }
    public float MaxRPM { get { return m_rpmMax; } }

    public bool EnableShift { get { return m_enableToShift; } }
    public float RPMGoal { get { return shiftRpmGoal[m_shift]; } }
    public int Zone { get { return m_shiftingZone; } }
    public bool IsOnshift { get { return m_onshift; } }

    private bool activateBoost = true;

	void Awake()
    {
		m_movement = GetComponent<Movement>();		
  	}
	
	// Use this for initialization
	void Start () 
    {
		ease = Interpolate.Ease(easeType);   
	}
    
    public void Go()
    {
        m_start = true; 
        ShiftUp();
        StartCoroutine("ShiftingTiming");
    }
	
	void FixedUpdate () 
    {
        if (m_start)
        {
            m_state = ResultStateShifting();
    
            if (!m_onshift)
            {
                // The clock is frozen while a Bonus penalty runs, so a bad shift costs that long
                // at the current rpm and speed.
                m_time += Time.fixedDeltaTime * m_boost * m_bonus;
                m_time = Mathf.Clamp(m_time, 0, timeShift[m_shift]); 
            }
            
            // Gives eased progress from 0 toward 1 as m_time runs up to the gear's duration, and
            // both Lerps below use it.
            m_easedTime = ease(0, 1, m_time, timeShift[m_shift]);
    
            //calcul
            m_currentRpm = CalculateRPM();
            m_currentSpeed = CalculateSpeed();
            m_movement.maxSpeed = m_currentSpeed;
        }
	}
    
	public void GameInput(ShiftingActions action)
	{
		// The request is ignored in the top gear or outside the window, and the grade m_state is
		// the one from the last physics step.
		if (action == ShiftingActions.Up && m_shift < rpmTab.Length-1 && m_enableToShift)
        {
            CalculateShiftingBonus(m_state);    
            m_enableToShift = false;
            
			ShiftUp();
            
            // With five gears, a shift into index 1 or 2 restarts the watcher for the new goal. A
            // shift into index 3 leaves the watcher running but clears the window here. A shift
            // into index 4 stops the watcher for good.
            if (m_shift < shiftRpmGoal.Length-2)
            {
                StopCoroutine("ShiftingTiming");
				StartCoroutine("ShiftingTiming");
                
            }
            else
            {
                if (m_shift >= shiftRpmGoal.Length-1)
                    StopCoroutine("ShiftingTiming");

                m_enableToShift = false;
                m_shiftingZone = 0;
            }
        }
	}

    public void UseBoost()
    {
        if( activateBoost )
            StartCoroutine("Boost");
    }
	
	private void ShiftUp()
	{
		m_shift++;
		m_shift = Mathf.Clamp(m_shift, 0, rpmTab.Length-1);
		m_rpm = Mathf.Clamp(rpmTab[m_shift], 0, rpmTab[m_shift]);
		m_speed = Mathf.Clamp(speedTab[m_shift], 0, speedTab[m_shift]);
        
		// The speed at the moment of shifting starts the new gear's speed ramp, so speed stays
		// continuous across a shift.
		m_speedAtShift = m_movement.maxSpeed;

		m_time = 0;
	}
	
	private ShiftingState ResultStateShifting()
	{
		// For example, with bounds 0.5 and goal 6: rpm 5.9 gives diff 0.2 and Perfect, 5.6 gives
		// 0.8 and Good, 5.4 gives 1.2 and Bad, and 5.0 gives 2 and VeryBad.
		float distanceToGoal = Mathf.Abs(m_currentRpm - shiftRpmGoal[m_shift]);		
		float diff = distanceToGoal / bounds;
		
		if (diff <= 1)
		{
			if (diff < 0.5f)
            {
				return ShiftingState.Perfect;
            }
			
			return ShiftingState.Good;
		}
		
        if (diff > 1.5f)
        {
            return ShiftingState.VeryBad;
        }
        
        return ShiftingState.Bad;
	}
	
	private void CalculateShiftingBonus(ShiftingState state)
	{
		float time = 0.0f;
        
        switch (state)
		{
			case ShiftingState.Perfect:
				// With bonus 5, m_bonus becomes 1.05, and the clock stays 5% faster until a later
				// shift grades Good or ends a penalty.
				m_bonus = 1 + (bonus/100);
			break;
			
			case ShiftingState.Good:
                m_bonus = 1.0f;
			break;
			
			case ShiftingState.Bad:
				// The penalty shrinks as the zone grows. With badTime 1, zone 5 gives 1 second and
				// zone 2 gives 2.5 seconds.
				time += badTime * Mathf.Abs(5f / m_shiftingZone);				
			break;
			
			case ShiftingState.VeryBad:
				time += veryBadTime * Mathf.Abs(5f / m_shiftingZone);
				
			break;
			
			default:
                ease = Interpolate.Ease(Interpolate.EaseType.EaseOutCubic);
			break;
		}
        
		// Every graded shift passes through Bonus, but only a positive time freezes the clock and
		// then clears m_bonus.
		StartCoroutine("Bonus", time);
	}
    
    private float CalculateSpeed()
    {
		return Mathf.Lerp(m_speedAtShift, m_speed, m_easedTime);
    }
	
	private float CalculateRPM()
	{
		return Mathf.Lerp(m_rpm, m_rpmMax, m_easedTime);
	}
    
    private IEnumerator Bonus(float time)
	{
		m_onshift = true;
		
		yield return new WaitForSeconds(time);
        
		// A penalty ends the bonus; a perfect shift's bonus lasts until the next shift.
		if (time > 0)
			m_bonus = 1.0f;
		m_onshift = false;
	}
	
	private IEnumerator Boost()
	{
        activateBoost = false;
        
		// With boost 20, m_boost becomes 1.2. Only the first UseBoost call has any effect, because
		// activateBoost is never set back to true.
		m_boost = (boost/100) + 1;
         
        yield return new WaitForSeconds(boostDuration);

        m_boost = 1.0f;
	}
	
	private IEnumerator ShiftingTiming()
	{
		m_shiftingZone = 0;
        
		// Waits one second after each start or restart before the window can open.
		yield return new WaitForSeconds(1);
        
		while(true)
		{
			// The window spans the goal plus or minus 2 rpm. Leaving it closes the window and sets
			// the zone back to 0.
			if (m_currentRpm >= shiftRpmGoal[m_shift]-2 && m_currentRpm <= shiftRpmGoal[m_shift]+2)
			{
                m_enableToShift = true;

				// The bands do not overlap: 1 is goal −2 to −1.5, 2 is up to −1, 3 is up to −0.5,
				// 4 is within ±0.5, and 5 is above +0.5. The zone steps up by one per frame until
				// it equals the current band's number.
				if (m_currentRpm >= shiftRpmGoal[m_shift]-2 && m_currentRpm <= shiftRpmGoal[m_shift]-1.5f && 
					m_shiftingZone != 1)
					m_shiftingZone += 1;
				
				if (m_currentRpm > shiftRpmGoal[m_shift]-1.5f && m_currentRpm <= shiftRpmGoal[m_shift]-1 &&
					m_shiftingZone != 2)
					m_shiftingZone += 1;
				
				if (m_currentRpm > shiftRpmGoal[m_shift]-1 && m_currentRpm <= shiftRpmGoal[m_shift]-0.5f &&
					m_shiftingZone != 3)
					m_shiftingZone += 1;
				
				if (m_currentRpm > shiftRpmGoal[m_shift]-0.5f && m_currentRpm <= shiftRpmGoal[m_shift]+0.5f &&
					m_shiftingZone != 4)
					m_shiftingZone += 1;
				
				if (m_currentRpm > shiftRpmGoal[m_shift]+0.5f && m_shiftingZone != 5)
					m_shiftingZone += 1;
				
			}
            else
			{
                m_enableToShift = false;
                m_shiftingZone = 0;
			}
			
			yield return 0;
			
		}
	}
}
