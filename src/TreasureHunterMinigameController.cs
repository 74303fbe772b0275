/*
 * Runs the treasure hunter minigame. Awake loads the level scene additively and wires the UI
 * buttons to InputManager. It also registers four Messenger handlers that turn intro, empty-air
 * and all-treasures events into submarine control and a CompleteLevel result. The score and stud
 * reward scale with the air left when the game ends.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class TreasureHunterMinigameController : MinigameController
{
	public int baseTimeLevelInMilliseconds = 100000;
	public float scoringMultiplier = 0.1f;
	public float studMultiplier = 3.5f;
	/// <summary>
	/// TreasureAnimation reads this in its own Awake and adds these studs each time a chest opens.
	/// </summary>
	public int numStudsTreasureReward = 25;
	
	public override JobType type
	{
		get { return JobType.TreasureHunter; }
	}
	
	protected override void Awake()
	{
		// LoadLevelAdditive keeps this controller's scene loaded alongside the added level.
		Application.LoadLevelAdditive("TreasureHunter_Mobile");
		
		Messenger.AddListener("BeginIntro", OnBeginIntro);
		Messenger.AddListener("CompleteIntro", OnCompleteIntro);
		Messenger.AddListener(TreasureHunterEvents.EVENT_AIR_EMPTY, OnEmptyAir);
		Messenger.AddListener(TreasureHunterEvents.EVENT_FOUND_ALL_TREASURES, OnFoundAllTreasure);

		InputManager manager = FindObjectOfType(typeof(InputManager)) as InputManager;
		GameObject go = GameObject.FindGameObjectWithTag("UIRoot");
		// Buttons are wired only when both a UIRoot-tagged object and an InputManager exist, and
		// neither is re-searched later.
		if (go && manager)
		{
			UIEventTrigger[] buttons = go.GetComponentsInChildren<UIEventTrigger>();
			for (int i = 0; i < buttons.Length; i++)
			{
				// EventDelegate.Set replaces a button's existing press and release handlers rather
				// than adding to them.
				EventDelegate.Set(buttons[i].onPress, manager.OnButtonPress);
				EventDelegate.Set(buttons[i].onRelease, manager.OnButtonRelease);
			}
		}
		base.Awake();
	}
	
	/// <summary>
	/// The intro turns off both the PhysicSubmarine component and its input flag. OnCompleteIntro
	/// turns both back on and starts the air meter.
	/// </summary>
	private void OnBeginIntro()
	{
		GameObject go = GameObject.FindGameObjectWithTag("Player");
		if(go){
			go.GetComponent<PhysicSubmarine>().enabled = false;
		}
		if(go){
			go.GetComponent<PhysicSubmarine>().InputEnable = false;
		}
	}
	
	private void OnCompleteIntro()
	{
		GameObject go = GameObject.FindGameObjectWithTag("Player");
		if(go){
			go.GetComponent<PhysicSubmarine>().enabled = true;
		}
		if(go){
			go.GetComponent<PhysicSubmarine>().InputEnable = true;
		}
		AirMeter meter = FindObjectOfType(typeof(AirMeter)) as AirMeter;
		if(meter){
			meter.started = true;
		}
	}
	
	private void OnEmptyAir()
	{
		// Running out of air ends the level as a loss. Finding all treasures ends it as a win.
		Messenger<bool>.Broadcast("CompleteLevel", false, MessengerMode.DONT_REQUIRE_LISTENER);
	}
	
	private void OnFoundAllTreasure()
	{
		Messenger<bool>.Broadcast("CompleteLevel", true, MessengerMode.DONT_REQUIRE_LISTENER);
	}
	
	protected override void CalculateScore (Scoring scoring, GameTimer timer, bool win)
	{
		float airRemaining = 0;
		AirMeter meter = FindObjectOfType(typeof(AirMeter)) as AirMeter;
		if(meter){
			airRemaining = meter.AirRemaining;
		}
		// Air left is scaled and truncated. For example, 537 air times 0.1 gives 53.7, which
		// becomes 53 points. Missing meter gives 0.
		scoring.AddScore("TreasureHunter", (int)(airRemaining * scoringMultiplier));
	}
	
	protected override void CalculateStuds(StudCounter counter, GameTimer timer, bool win)
	{
		// Studs are paid only on a win. For example, 200 air times 3.5 gives 700 studs.
		if(win)
		{
			float airRemaining = 0;
			AirMeter meter = FindObjectOfType(typeof(AirMeter)) as AirMeter;
			if(meter){
				airRemaining = meter.AirRemaining;
			}
			counter.AddStuds((int)(airRemaining * studMultiplier));
		}
	}
	
	protected override void Teardown ()
	{
		TreasureSpawnPoints tPoints = FindObjectOfType(typeof(TreasureSpawnPoints)) as TreasureSpawnPoints;
		// Stops further FOUND_TREASURES events from raising the collected count after the game
		// ends.
		tPoints.Collectable = false;

		GameObject go = GameObject.FindGameObjectWithTag("Player");
		if(go){
			go.GetComponent<PhysicSubmarine>().InputEnable = false;
		}
		PhysicsVehicleBase submarine = FindObjectOfType(typeof(PhysicsVehicleBase)) as PhysicsVehicleBase;
		if(submarine){
			submarine.enginePower = 0;
			// With zero engine power and a drag of 1, the submarine's remaining velocity decays
			// instead of carrying on.
			submarine.gameObject.rigidbody.drag = 1;
		}
		AirMeter meter = FindObjectOfType(typeof(AirMeter)) as AirMeter;
		if(meter){
			meter.started = false;
		}
	}

	protected override void OnDestroy()
	{
		// These mirror the four AddListener calls in Awake and must be kept in step with them.
		Messenger.RemoveListener("BeginIntro", OnBeginIntro);
		Messenger.RemoveListener("CompleteIntro", OnCompleteIntro);
		Messenger.RemoveListener(TreasureHunterEvents.EVENT_AIR_EMPTY, OnEmptyAir);
		Messenger.RemoveListener(TreasureHunterEvents.EVENT_FOUND_ALL_TREASURES, OnFoundAllTreasure);
		base.OnDestroy();
	}
}
