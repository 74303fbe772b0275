using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// The game's side of the online account API: the account's saved state as last fetched, whether
/// the player is logged in or plays for the first time, the account's currency, and the checksums
/// that sign requests to the server and vouch for its replies. The requests go through the
/// LegoID object's services once they are ready.
/// </summary>
public class LegoAPI : IndestructibleSingletonBehaviour<LegoAPI>
{
	public bool isStateLoaded;
	public string dataState;
	public bool isFirstPlay;
	public bool isLogged;
	public int Currency;

	/// <summary>
	/// The key shared with the server: GAME_API_KEY, by default the server stand-in's.
	/// </summary>
	public string primaryKey = Environment.GetEnvironmentVariable("GAME_API_KEY") ?? "citygame-local";

	/// <summary>
	/// The boot calls this once the game has started, in builds with an online account: the
	/// account's saved state is asked for.
	/// </summary>
	public void APIReady()
	{
		LegoIDServices services = ReadyServices();
		if (services != null)
		{
			services.GetState();
		}
	}

	/// <summary>
	/// Keeps the user's state as the account's saved state and sends it.
	/// </summary>
	public void SetState(string state)
	{
		dataState = state;
		LegoIDServices services = ReadyServices();
		if (services != null)
		{
			services.SetState(state);
		}
	}

	/// <summary>
	/// Asks for the account's currency balance.
	/// </summary>
	public void CurrencyBalance()
	{
		LegoIDServices services = ReadyServices();
		if (services != null)
		{
			services.GetBalance();
		}
	}

	/// <summary>
	/// The HMAC-SHA256 of data under key, in lower-case hex.
	/// </summary>
	public string CalculateChecksum(string data, string key)
	{
		using (HMACSHA256 hmac = new HMACSHA256(Encoding.UTF8.GetBytes(key)))
		{
			return Convert.ToHexString(hmac.ComputeHash(Encoding.UTF8.GetBytes(data))).ToLowerInvariant();
		}
	}

	/// <summary>
	/// Whether the server signed this reply with the shared key.
	/// </summary>
	public bool ValidateChecksum(string response, string checksum)
	{
		return !string.IsNullOrEmpty(checksum) && CalculateChecksum(response, primaryKey) == checksum;
	}

	/// <summary>
	/// The services once their endpoints are known; null before, or in a scene without them.
	/// </summary>
	private static LegoIDServices ReadyServices()
	{
		LegoIDServices services = FindObjectOfType<LegoIDServices>();
		return services != null && services.ready ? services : null;
	}
}
