/*
 * Compares screen height with 800 and dpi with 200 at start; no branch changes any state.
 */
using UnityEngine;

public class ResolutionDetection : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		if(Screen.height <= 800 && Screen.dpi < 200)
		{
		}
		else if (Screen.height <= 800 && Screen.dpi > 200)
		{
		}
		else if (Screen.height > 800 && Screen.dpi > 200)
		{
		}
	}
}
