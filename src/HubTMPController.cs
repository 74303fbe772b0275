/*
 * Shows a full-screen list of test levels, loads the chosen one asynchronously, then offers a Back
 * button that loads the "HubTMP" scene. The object survives scene loads, so its OnGUI keeps
 * drawing over the loaded minigame. _levelLabels and _levelNames are parallel arrays, and one grid
 * index selects from both.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class HubTMPController : MonoBehaviour 
{
	bool _loadStarted = false;
	bool _loadComplete = false;
	
	float _offset = 40f;
	
	/// <summary>
	/// -1 means nothing is selected, so the comparison with _oldIndex only fires once a row is
	/// clicked.
	/// </summary>
	int _gridIndex = -1;
	int _oldIndex = -1;
	
	string[] _levelLabels = 
	{
		"Airplane Landing",
		"Police Chase",
		"Chopper Rescue",
		"Emergency Call",
		"Fire Fighter",
		"Racer",
		"Thief Raid"
	};
	
	string[] _levelNames =
	{
		"Airplane_4_Events_022_M",
		"Chase_01_M",
		"CGR_01",
		"Emergency_01",
		"Firefighter_01_M",
		"Track_03_road_Mobile",
		"Thief_Raid_Flag_Easy"
	};
	
	void Start()
	{
		DontDestroyOnLoad(gameObject);
	}
	
	void OnGUI()
	{
		if(_loadStarted == false)
		{
			// Draw games menu.
			_gridIndex = GUI.SelectionGrid(new Rect(_offset, _offset, Screen.width-_offset*2, Screen.height-_offset*2), _gridIndex, _levelLabels, 1);
			
			if(_oldIndex != _gridIndex)
			{
				StartCoroutine(LoadMiniGame(_gridIndex));
			}
	
			_oldIndex = _gridIndex;
		}
		else
		{
			// Draw back button.
			if(_loadComplete && GUI.Button(new Rect(10,20,100,20),"Back"))
			{
				StartCoroutine(LoadMainMenu());
			}
		}
	}
	
	IEnumerator LoadMainMenu()
	{
		_loadComplete = false;
		
		AsyncOperation loading = Application.LoadLevelAsync("HubTMP");
		
		yield return loading;
		
		while(loading.isDone == false)
		{
			yield return 0;
		}
		
		// The persistent hub object is destroyed once the hub scene has finished loading.
		Destroy(gameObject);
	}
	
	IEnumerator LoadMiniGame(int levelIndex)
	{
		_loadStarted = true;
		
		gameObject.GetComponent<Camera>().enabled = false;
		
		AsyncOperation loading = Application.LoadLevelAsync(_levelNames[levelIndex]);
		
		yield return loading;
		
		while(loading.isDone == false)
		{
			yield return 0;
		}
		
		_loadComplete = true;
	}
}
