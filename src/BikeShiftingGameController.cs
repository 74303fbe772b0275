/*
 * Runs a drag-race minigame between the runners under the Player-tagged and Enemy-tagged objects.
 * Awake loads the race scene additively, subscribes to the intro and countdown messages and caches
 * both Runner components, and Start at once triggers a three-second countdown. When the countdown
 * completes, every Shifting in the scene is started and the race length is read from the
 * ArcTrack's first child Arc. A coroutine then polls both runners each frame until one reaches
 * that length. Whoever reaches it decides the success flag sent with CompleteLevel after a
 * two-second pause.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BikeShiftingGameController : MinigameController 
{
    public int baseTimeLevelInMilliseconds = 60000;
    public float scoringMultiplier = 11;
    public float studMultiplier = 2;
    
    private Shifting[] m_shifting;
    
    private float m_trackLenght;
    
    public override JobType type
    {
        get { return JobType.DragRace; }
    }
    
    Runner player;
    Runner ai;
    
    protected override void Awake()
    {
        Application.LoadLevelAdditive("BikeShifting_Mobile");
        
        Messenger.AddListener("CompleteCountdown", OnCompleteCountdown);
        Messenger.AddListener("CompleteIntro", OnCompleteIntro);

        GameObject p = GameObject.FindGameObjectWithTag("Player");
        if(p)
        {  
            player  = p.GetComponentInChildren<Runner>();  
        }
        
        p = GameObject.FindGameObjectWithTag("Enemy");
        if(p)
        {
            ai = p.GetComponentInChildren<Runner>();   
        }
        
        base.Awake();
    }
    
    void Start()
    {
        OnCompleteIntro();
    }
    
    protected override void Teardown()
    {

    }
    
    protected override void CalculateScore(Scoring scoring, GameTimer timer, bool win)
    {
    }
    
    protected override void CalculateStuds(StudCounter counter, GameTimer timer, bool win)
    {
    }
    
    protected override void OnDestroy()
    {
        // These removals match the AddListener calls in Awake, so a destroyed controller no longer
        // receives those broadcasts.
        Messenger.RemoveListener("CompleteCountdown", OnCompleteCountdown);
        Messenger.RemoveListener("CompleteIntro", OnCompleteIntro);
        base.OnDestroy();
    }
    
    private void OnCompleteIntro()
    {
        Countdown();
    }
    
    private void Countdown()
    {
        Messenger<float>.Broadcast("StartCountdown", 3.0f, MessengerMode.DONT_REQUIRE_LISTENER);
    }
    
    private void OnCompleteCountdown()
    {
        Messenger.Broadcast("StartTimer");
        
        // Every Shifting, for the player and the AI alike, starts on the same frame, so both bikes
        // leave together.
        Shifting[] s = FindObjectsOfType(typeof(Shifting)) as Shifting[];
        for(int i = 0; i < s.Length; i++)
        {
            s[i].Go();
        }

        ArcTrack track = (ArcTrack)FindObjectOfType(typeof(ArcTrack));
        // The race length comes only from the track's first child Arc, and each runner's
        // trackDistance is compared against it.
        m_trackLenght = track.transform.GetChild(0).gameObject.GetComponent<Arc>().length;
        
        StartCoroutine("Standings");
    }
    
    float m_time;
    IEnumerator Standings()
    {
        while(true)
        {
            // The player is checked first, so if both runners cross on the same frame the player
            // wins.
            if(player.trackDistance >= m_trackLenght)
            {
                StartCoroutine("Finish", true);
                break;
            }
            else if(ai.trackDistance >= m_trackLenght)
            {   
                StartCoroutine("Finish", false);
                break;
            }
            
            yield return 0;
        }    
    }
    
    IEnumerator Finish(bool success)
    {
        // The timer stops at the finish, before the two-second wait, so the wait is not counted in
        // the race time.
        Messenger.Broadcast("StopTimer");
        
        m_time = 0.0f;
        while(m_time < 2.0f)
        {
            m_time += RealTime.deltaTime;
            yield return 0;
        }
        
        Messenger<bool>.Broadcast("CompleteLevel", success, MessengerMode.DONT_REQUIRE_LISTENER);
    }
    
}
