using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Records the game's analytics events (category, action, label) and logs each one.
/// </summary>
public class AnalyticsManager : IndestructibleSingletonBehaviour<AnalyticsManager>
{
	public List<Dictionary<string, string>> events = new List<Dictionary<string, string>>();

	public void LogEvent(Dictionary<string, string> parameters)
	{
		events.Add(parameters);
		Debug.Log("Analytics: " + parameters["category"] + " / " + parameters["action"] + " / " + parameters["label"]);
	}
}
