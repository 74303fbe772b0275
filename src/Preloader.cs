/*
 * Boots the first game scene. Start registers the dependency bundle list with the SceneManager,
 * which keeps it only when the build has bundles. On the "Preload" message, the first scene and
 * its bundle are loaded. Both names come from the build's scene-load id, falling back to City when
 * it is empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class Preloader : MonoBehaviour {
	static Dictionary<string, int> atr;
	
	void Awake ()
	{
		Messenger.AddListener ("Preload", OnPreload);
	}

	void OnDestroy ()
	{
		Messenger.RemoveListener ("Preload", OnPreload);
	}

	void Start () {
		SingletonBehaviour<SceneManager>.instance.SetDependencies (new string[] {
																			"core.unity3d",
																			"buildings.unity3d",
																			"gamesvehicles.unity3d",
																			"sharedvehicles.unity3d",
																			"trafficvehicles.unity3d",
																			"garagevehicles.unity3d",
																			"characters.unity3d",
																			"props.unity3d"
	                                                       });
	}

	void OnPreload ()
	{
		if (!GameController.isStandAlone() && !GameController.isLite()) {
			SingletonBehaviour<LegoAPI>.instance.APIReady ();
		}
		SingletonBehaviour<SceneManager>.instance.LoadLevel (FirstSceneName(), BundleName ());
	}

	public string BundleName(){
		string sceneName = string.Empty;
		if (string.IsNullOrEmpty(Lorrorio.Unity.BuildTools.Runtime.BuildInfo.AppGameSceneLoadId)) {
			sceneName = "City";
		} else {
			sceneName = Lorrorio.Unity.BuildTools.Runtime.BuildInfo.AppGameSceneLoadId;
		}
		// Maps the scene id to its bundle file, and any unknown id falls back to city.unity3d.
		// Example: the id "ThiefRaid" gives raid.unity3d, while FirstSceneName returns "ThiefRaid"
		// itself.
		switch(sceneName){
			case "Airplane":	       return "airport.unity3d";
			case "Arctic":	           return "arctics.unity3d";
			case "Chase":	           return "chase.unity3d";
			case "City":	           return "city.unity3d";
			case "CoastGuard":	       return "coast.unity3d";
			case "Demolition":	       return "demolition.unity3d";
			case "DragRace":	       return "dragrace.unity3d";
			case "Emergency":	       return "emergency.unity3d";
			case "FireFighter":	       return "firefigther.unity3d";
			case "Racer":	           return "racer.unity3d";
			case "SwampPolice":	       return "swamppolice.unity3d";
			case "ThiefRaid":	       return "raid.unity3d";
			case "Train":	           return "train.unity3d";
			case "TreasureHunter":	   return "treasurehunter.unity3d";
			default:		           return "city.unity3d";
		}
	}

	/// <summary>
	/// This must resolve the same id that BundleName does so that scene and bundle stay paired. An
	/// id missing from BundleName's switch loads that scene with the city bundle.
	/// </summary>
	public string FirstSceneName() {
		if (string.IsNullOrEmpty (Lorrorio.Unity.BuildTools.Runtime.BuildInfo.AppGameSceneLoadId)) {
			return "City";			
		} else {
			return Lorrorio.Unity.BuildTools.Runtime.BuildInfo.AppGameSceneLoadId;
		}
	}
}
