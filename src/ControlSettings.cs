/*
 * Holds the minigame's choice between accelerometer and touch steering, restoring it on start from
 * a preference saved per job type and toggling it on click. Awake finds the MinigameController
 * whose job type Start and OnClick read. Both broadcast the current state as "UpdateTutorialView".
 * OnClick also saves the new state and then broadcasts "ApplyControlChanges".
 */
using UnityEngine;

public class ControlSettings : MonoBehaviour {
	
	// Launched with Toggle Accelerometer Button
	public ControlState _controls;
	
	// Private State - true if using accelerometer instead of touch control
	private bool _accelerometerState;

	// Reference to Minigame Controller
	private MinigameController m_gameController;
	
	void Awake()
	{
		m_gameController = FindObjectOfType(typeof(MinigameController)) as MinigameController;
	}
	
	void Start()
	{	
		// Job types without a saved key give an empty string, so nothing is loaded or saved and
		// _controls keeps whatever value it already has.
		string prefKey = GetPrefFromJobType(m_gameController.type);
		
		if(prefKey != string.Empty)
		{
			// A missing preference defaults to 1, so the first run uses the accelerometer.
			_accelerometerState = ((PlayerPrefs.GetInt(prefKey, 1) == 1 ) ? true : false);
			ChangeControlState();
		}
		
		Messenger<ControlState>.Broadcast("UpdateTutorialView", _controls, MessengerMode.DONT_REQUIRE_LISTENER);
	}
	
	// Called on Load of ControlSettings Object    
	private void ChangeControlState()
	{
		_controls = (_accelerometerState)? ControlState.Accelerometer : ControlState.TouchControl;
	}

    // Launched by onclick event.
    private void OnClick()
    {
		if(_controls == ControlState.Accelerometer)
		{
			_controls = ControlState.TouchControl;
			_accelerometerState = false;
		}
		else
		{
			_controls = ControlState.Accelerometer;
			_accelerometerState = true;
		}
		
		Messenger<ControlState>.Broadcast("UpdateTutorialView", _controls);
		
		string prefKey = GetPrefFromJobType(m_gameController.type);
		
		if(prefKey != string.Empty)
		{
			PlayerPrefs.SetInt(prefKey, (_accelerometerState ? 1 : 0));
		}
		
		Messenger.Broadcast("ApplyControlChanges");
	}
	
	private string GetPrefFromJobType(JobType type)
	{
		switch(type)
		{
			case JobType.Airport:
				return PlayerPrefSaveKeys.ACCELEROMETER_AIRPLANE.ToString();
			case JobType.Emergency:
				return PlayerPrefSaveKeys.ACCELEROMETER_EMERGENCY.ToString();
			case JobType.Arctic:
				return PlayerPrefSaveKeys.ACCELEROMETER_ARCTIC.ToString();
			case JobType.Police:
				return PlayerPrefSaveKeys.ACCELEROMETER_POLICE.ToString();
			case JobType.Swamp:
				return PlayerPrefSaveKeys.ACCELEROMETER_SWAMP.ToString();
		}
		
		return string.Empty;
	}
}
