using UnityEngine;

public class LoadSceneOnClick : MonoBehaviour
{
	/// <summary>
	/// The name of the level to load
	/// </summary>
	public string levelName;
	
	/// <summary>
	/// NGUI sends OnClick to the clicked object. An unset levelName makes the click do nothing.
	/// </summary>
	void OnClick()
	{
		// Do nothing if there is no level name.
		// Otherwise load the new level.
		if( false == string.IsNullOrEmpty( levelName ) ){
			SingletonBehaviour<SceneManager>.instance.LoadLevel( levelName );
		}
	}
}
