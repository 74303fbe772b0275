/*
 * Fills the pause menu's control tutorial with the current minigame's sprites each time an
 * "UpdateTutorialView" message brings a ControlState. Awake finds the scene's MinigameController
 * and gets the reference atlas for its type from SwapAtlases, so both must exist before this
 * object wakes. The listener added there is removed in OnDestroy. UpdatePauseMenuView picks four
 * sprite names by job type and writes them to the touch, accelerometer, info and bonus images. It
 * then decides which of those panels show, and ShowPauseMenuTutorials lays out info and bonus
 * beside the chosen panel.
 */
using UnityEngine;

public class ShowPauseMenuImage : MonoBehaviour
{
	public GameObject touchTutorial;
	public GameObject accelTutorial;
	public GameObject info;
	public GameObject bonus;
	public GameObject controlButton;
	private MinigameController m_gameController;
	private UIAtlas refAtlas;

	void Awake()
	{
		m_gameController = FindObjectOfType(typeof(MinigameController)) as MinigameController;
		Messenger<ControlState>.AddListener("UpdateTutorialView", UpdatePauseMenuView);
		refAtlas = FindObjectOfType<SwapAtlases>().GetRefAtlases(m_gameController.type);
	}
	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	void OnDestroy()
	{
		Messenger<ControlState>.RemoveListener("UpdateTutorialView", UpdatePauseMenuView);
	}

	/// <summary>
	/// Updates the pause menu view.
	/// </summary>
	/// <param name="_state">State.</param>
	private void UpdatePauseMenuView(ControlState _state)
	{
		// A job type with no case below leaves all four names empty, so it gets the touch-only
		// layout further down.
		string accelControlSpriteName = string.Empty;
		string touchControlSpriteName = string.Empty;
		string toolControlSpriteName = string.Empty;
		string buttonSpriteName = string.Empty;
		
		switch (m_gameController.type)
		{
			case JobType.Airport:
				accelControlSpriteName = "airplaneTurnPauseMobile";
				touchControlSpriteName = "airplaneTurnPauseMobileALT";
				toolControlSpriteName = "airplaneBox";
				buttonSpriteName = "airplaneBoost";
				break;
			
			case JobType.Arctic:
				accelControlSpriteName = "arcticTurnPauseMobile";
				touchControlSpriteName = "arcticTurnPauseMobileALT";
				toolControlSpriteName = string.Empty;
				buttonSpriteName = "arcticBoost";
				break;
			
			case JobType.CoastGuard:
				// Job types with no tilt sprite force defaultControl. The state in the message is
				// then ignored, and the accelerometer layout is never chosen for them.
				_state = ControlState.defaultControl;
				accelControlSpriteName = string.Empty;
				touchControlSpriteName = "coastguardBoatMobile";
				toolControlSpriteName = "coastguardMinifigMobile";
				buttonSpriteName = "coastguardFuel";
				break;
			
			case JobType.Emergency:
				accelControlSpriteName = "emergencyTurnPauseMobile";
				touchControlSpriteName = "emergencyTurnPauseMobileALT";
				toolControlSpriteName = string.Empty;
				buttonSpriteName = "emergencyBoost";
				break;
			
			case JobType.Fire:
				_state = ControlState.defaultControl;
				accelControlSpriteName = string.Empty;
				touchControlSpriteName = "firefightingDrag";
				toolControlSpriteName = string.Empty;
				buttonSpriteName = string.Empty;
				break;
			
			case JobType.Police:
				accelControlSpriteName = "policeTurnPauseMobile";
				touchControlSpriteName = "policeTurnPauseMobileALT";
				toolControlSpriteName = string.Empty;
				buttonSpriteName = "policeBoost";
				break;
			
			case JobType.Racer:
				_state = ControlState.defaultControl;
				accelControlSpriteName = string.Empty;
				touchControlSpriteName = "racerMoveMobile";
				toolControlSpriteName = string.Empty;
				buttonSpriteName = string.Empty;
				break;
			
			case JobType.Raid:
				_state = ControlState.defaultControl;
				accelControlSpriteName = string.Empty;
				touchControlSpriteName = "theifRaidRunMobile";
				toolControlSpriteName = string.Empty;
				buttonSpriteName = "theifRaidJumpMobile";
				break;
			
			case JobType.Train:
				_state = ControlState.defaultControl;
				accelControlSpriteName = string.Empty;
				touchControlSpriteName = "trainColorChoice";
				toolControlSpriteName = "trainUnload";
				buttonSpriteName = "trainLoad";
				break;
			
			case JobType.Swamp:
				accelControlSpriteName = "policeBoatTurnPauseMobile";
				touchControlSpriteName = "policeBoatTurnPauseMobileALT";
				toolControlSpriteName = "policeBoatCatch";
				buttonSpriteName = "policeBoatBoost";
				break;

			case JobType.DragRace:
				_state = ControlState.defaultControl;
				accelControlSpriteName = string.Empty;
				touchControlSpriteName = "dragBoostMobile";
				toolControlSpriteName = string.Empty;
				buttonSpriteName = "dragChangingGear";
				break;

            case JobType.Demolition:
                _state = ControlState.defaultControl;
                accelControlSpriteName = string.Empty;
                touchControlSpriteName = "demoWeaknessSelection";
                toolControlSpriteName = "demoBuildingDestruction";
                buttonSpriteName = "demoVehicleRotation";
                break;

            case JobType.TreasureHunter:
                _state = ControlState.defaultControl;
                accelControlSpriteName = string.Empty;
                touchControlSpriteName = "treasureHunterMovement_mobile";
                toolControlSpriteName = "treasureHunter180";
                buttonSpriteName = "treasureHunterRadar";
                break;
			
			case JobType.SPACE:
				_state = ControlState.defaultControl;
				accelControlSpriteName = string.Empty;
				touchControlSpriteName = "spaceMove";
				toolControlSpriteName = string.Empty;
				buttonSpriteName = "spacePickPiece";
				break;
		}
		
		// The control-switch button is hidden only under defaultControl and only if one is
		// assigned. Nothing here shows it again.
		if (_state == ControlState.defaultControl && controlButton)
		{
			controlButton.SetActive(false);
		}

		// Each image is a child found by its exact name under its panel, so these child names must
		// match. MakePixelPerfect resizes each sprite to its size in the atlas.
		UISprite toutch = touchTutorial.transform.Find("TouchControllImage").gameObject.GetComponent<UISprite>();
		toutch.atlas = refAtlas;
		toutch.spriteName = touchControlSpriteName;
		toutch.MakePixelPerfect();

		UISprite accel = accelTutorial.transform.Find("AccelerometerImage").gameObject.GetComponent<UISprite>();
		accel.atlas = refAtlas;
		accel.spriteName = accelControlSpriteName;
		accel.MakePixelPerfect();

		UISprite infoBtn = info.transform.Find("Info").gameObject.GetComponent<UISprite>();
		infoBtn.atlas = refAtlas;
		infoBtn.spriteName = buttonSpriteName;
		infoBtn.MakePixelPerfect();

		UISprite toolBtn = bonus.transform.Find("bonus").gameObject.GetComponent<UISprite>();
		toolBtn.atlas = refAtlas;
		toolBtn.spriteName = toolControlSpriteName;
		toolBtn.MakePixelPerfect();
		
		
		// In the switch above these names match only when both are empty, as for Fire and Racer.
		// In that case only the touch panel shows, centred at the origin, and info and bonus are
		// hidden.
		if (accelControlSpriteName == buttonSpriteName)
		{
			info.SetActive(false);
			bonus.SetActive(false);
			accelTutorial.SetActive(false);
			touchTutorial.SetActive(true);
			
			touchTutorial.transform.localPosition = new Vector3(0, 0, 0);
		}
		else
		{
			// Otherwise one panel is shown for each state, and a non-empty tool sprite decides
			// whether bonus joins it. For example, Airport with TouchControl has the tool
			// "airplaneBox", so the touch, info and bonus panels show and the accelerometer panel
			// is hidden.
			switch(_state)
			{
			
			case ControlState.Accelerometer:
				accelTutorial.SetActive(true);
				touchTutorial.SetActive(false);
				
				if(toolControlSpriteName == string.Empty)
				{
					ShowPauseMenuTutorials(accelTutorial, false);
				}
				else
				{
					ShowPauseMenuTutorials(accelTutorial, true);
				}
				break;
			case ControlState.TouchControl:
				accelTutorial.SetActive(false);
				touchTutorial.SetActive(true);
				
				if(toolControlSpriteName == string.Empty)
				{
					ShowPauseMenuTutorials(touchTutorial, false);
				}
				else
				{
					ShowPauseMenuTutorials(touchTutorial, true);
				}
				break;
			// defaultControl turns the touch panel on and leaves the accelerometer panel's active
			// state as it was.
			case ControlState.defaultControl:
				touchTutorial.SetActive(true);
				
				if(toolControlSpriteName == string.Empty)
				{
					ShowPauseMenuTutorials(touchTutorial, false);
				}
				else
				{
					ShowPauseMenuTutorials(touchTutorial, true);
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// Shows the pause menu tutorials.
	/// </summary>
	/// <param name="_activeObject">Active object.</param>
	/// <param name="_isEnableAll">If set to <c>true</c> is enable all.</param>
	private void ShowPauseMenuTutorials(GameObject _activeObject, bool _isEnableAll)
	{
		// Info is always shown. Without a tool sprite, bonus is not switched on here. Instead the
		// active panel takes bonus's x position, and both it and info move to y 0. With a tool
		// sprite, bonus and the panel are switched on where they stand.
		info.SetActive(true);
		
		if (!_isEnableAll)
		{
			_activeObject.transform.localPosition = new Vector3(bonus.transform.localPosition.x, 0, 0);
			info.transform.localPosition = new Vector3(info.transform.localPosition.x, 0, 0);
		}
		else
		{
			bonus.SetActive(true);
			_activeObject.SetActive(true);
		}
	}
}
