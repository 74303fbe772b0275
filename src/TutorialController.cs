using UnityEngine;

/// <summary>
/// The city tutorial: its stage is the one kept in the player's save, and buildingIDTutorial
/// names the lot ("&lt;district&gt;_&lt;n&gt;_TUT") the tutorial builds on.
/// </summary>
public class TutorialController : SingletonBehaviour<TutorialController>
{
	public string buildingIDTutorial;

	public TutorialStage stage
	{
		get { return User.instance.GetTutorialStage(); }
	}
}
