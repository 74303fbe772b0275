using UnityEngine;

public class ScreenSizeSwitcher : MonoBehaviour
{
	public GameObject iconOn;
	public GameObject iconOff;
	
	private Vector2[] resolution =
	{
		new Vector2(890, 580),
		new Vector2(1300, 848)
	};

	/// <summary>
	/// Raises the awake event.
	/// </summary>
	void Awake()
	{
		// Starts hidden; another script must activate it.
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Raises the click event.
	/// </summary>
	void OnClick()
	{
		// SetResolution takes effect at the end of the frame, so the icons follow the mode asked for.
		bool fullScreen = Screen.fullScreen;
		if (fullScreen)
		{
			// Switches to windowed 890×580 only when both width and height differ from it.
			if (Screen.currentResolution.width != resolution[0].x && Screen.currentResolution.height != resolution[0].y)
			{
				Screen.SetResolution((int)resolution[0].x, (int)resolution[0].y, false);
				fullScreen = false;
			}
		}
		else
		{
			fullScreen = true;
			// Fullscreen uses the current desktop resolution when native resolution is enabled,
			// otherwise 1300×848.
			if(GameController.NativeResolutionEnabled)
			{
				Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
			}
			else
			{
				Screen.SetResolution((int)resolution[1].x, (int)resolution[1].y, true);
			}
		}

		Messenger.Broadcast("ChangeResolution", MessengerMode.DONT_REQUIRE_LISTENER);

		iconOn.SetActive(fullScreen);
		iconOff.SetActive(!fullScreen);
	}

	void Update()
	{
		// Shows the windowed icon on every frame Escape is held.
		if(Input.GetKey(KeyCode.Escape))
		{
			iconOn.SetActive(false);
			iconOff.SetActive(true);
		}
	}
}
