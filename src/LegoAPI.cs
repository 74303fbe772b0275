using UnityEngine;

/// <summary>
/// The game's side of the online account API: the account's saved state as last fetched, whether
/// the player is logged in or plays for the first time, and the account's currency.
/// </summary>
public class LegoAPI : IndestructibleSingletonBehaviour<LegoAPI>
{
	public bool isStateLoaded;
	public string dataState;
	public bool isFirstPlay;
	public bool isLogged;
	public int Currency;

	/// <summary>
	/// The boot calls this once the game has started, in builds with an online account.
	/// </summary>
	public void APIReady()
	{
		Debug.Log("LegoAPI: ready");
	}

	/// <summary>
	/// Keeps the user's state as the account's saved state.
	/// </summary>
	public void SetState(string state)
	{
		dataState = state;
	}

	/// <summary>
	/// Asks for the account's currency balance.
	/// </summary>
	public void CurrencyBalance()
	{
		Debug.Log("LegoAPI: balance " + Currency);
	}
}
