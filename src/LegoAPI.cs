using UnityEngine;

/// <summary>
/// The game's side of the online account API.
/// </summary>
public class LegoAPI : IndestructibleSingletonBehaviour<LegoAPI>
{
	/// <summary>
	/// The boot calls this once the game has started, in builds with an online account.
	/// </summary>
	public void APIReady()
	{
		Debug.Log("LegoAPI: ready");
	}
}
