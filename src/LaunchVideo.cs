using UnityEngine;

/// <summary>
/// NGUI delivers OnClick only to objects with a collider.
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class LaunchVideo : MonoBehaviour {
	/// <summary>
	///  ThE media file we are going to load.
	/// </summary>
	public string videoName = string.Empty;
	
	const string SAVE_KEY = "TrailerVideo";
	
	void Start()
	{
		// A missing key reads as 0, so the trailer plays on the first run.
		bool exists = ((PlayerPrefs.GetInt(SAVE_KEY, 0) == 1) ? true : false);
		
		// if this is the first time through bootgame
		// launch the trailer video and save that we will no longer play 
		// this video at game start
		if(!exists)
		{
			// The flag is written and flushed before broadcasting, so later starts skip the
			// trailer even if nothing is listening.
			PlayerPrefs.SetInt(SAVE_KEY, 1);
			PlayerPrefs.Save ();
			
			OnClick();
		}
	}
	
	/// <summary>
	/// Sends an event with the video name.
	/// </summary>
	void OnClick()
	{
		Messenger<string>.Broadcast("InitVideo", videoName, MessengerMode.DONT_REQUIRE_LISTENER);
	}
}
