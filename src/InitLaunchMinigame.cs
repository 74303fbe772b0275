using UnityEngine;

/// <summary>
/// Sits on the minigame scene's object tagged MobileInitializer and tells which job the launched
/// minigame is.
/// </summary>
public class InitLaunchMinigame : MonoBehaviour
{
	/// <summary>
	/// The job of the scene loaded; JobType.None outside a minigame.
	/// </summary>
	public JobType GetCurrentJobType
	{
		get { return Job.GetTypeFromLevelName(Application.loadedLevelName); }
	}
}
