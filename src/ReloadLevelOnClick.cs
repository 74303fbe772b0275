/*
 * Restarts the loaded level when clicked and logs a "Restarted" analytics event for that level's
 * job type.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Simple example script of how a button can cause the level to restart.
/// </summary>

[AddComponentMenu("NGUI/Examples/Reload Level On Click")]
public class ReloadLevelOnClick : MonoBehaviour
{
	void OnClick ()
	{
		// The level is stored on the User first, then reloaded from the asset bundle of its job
		// type.
		SingletonBehaviour<User>.instance.SetCurrentLevel(Application.loadedLevelName);
		
		JobType jobType = Job.GetTypeFromLevelName(Application.loadedLevelName);
		SingletonBehaviour<SceneManager>.instance.LoadLevel (Application.loadedLevelName, AssetBundleController.GetBundleName(jobType), true);
		GameObject p = GameObject.Find("Pause Menu");
		
		string label;
		// The label is "Pause" when an active "Pause Menu" object is found, and "Results"
		// otherwise.
		if (null != p)
		{
			label = "Pause";
		}
		else
		{
			label = "Results";
		}
		
		Dictionary<string, string> parameterList = new Dictionary<string, string>();
		parameterList["category"] = jobType.ToString();
		parameterList["action"] = "Restarted";
		parameterList["label"] = label;
		
		SingletonBehaviour<AnalyticsManager>.instance.LogEvent(parameterList);
	}
}
