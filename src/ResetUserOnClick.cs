/*
 * On click, purges the user's data and reloads the currently loaded level.
 */
using UnityEngine;


public class ResetUserOnClick : MonoBehaviour
{
	void OnClick()
	{		
		SingletonBehaviour<User>.instance.Purge();
		
		SingletonBehaviour<SceneManager>.instance.LoadLevel(Application.loadedLevelName, string.Empty, true, false);
	}
}
