using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the log on screen: every line logged while it is enabled, since the last ClearLog.
/// </summary>
public class ScreenDebug : MonoBehaviour
{
	public List<string> lines = new List<string>();

	void OnEnable()
	{
		Application.RegisterLogCallback(HandleLog);
	}

	void OnDisable()
	{
		Application.RegisterLogCallback(null);
	}

	void HandleLog(string condition, string stackTrace, LogType type)
	{
		lines.Add(condition);
	}

	public void ClearLog()
	{
		lines.Clear();
	}

	void OnGUI()
	{
		GUI.Label(new Rect(10, 450, Screen.width - 20, Screen.height - 500), string.Join("\n", lines.ToArray()));
	}
}
