using UnityEngine;

/// <summary>
/// The game's side of the sign-in SDK, on the LegoID object: gives the SDK the account configuration,
/// opens the login, logs out, keeps the login icon in step with the signed-in state, and completes a
/// deposit once the server has taken the studs.
/// </summary>
public class LegoIDManager : MonoBehaviour
{
	void Awake()
	{
		Messenger.AddListener("AuthenticationComplete", OnAuthenticationComplete);
		Messenger<int>.AddListener("StudsDeposited", OnStudsDeposited);
	}

	void OnDestroy()
	{
		Messenger.RemoveListener("AuthenticationComplete", OnAuthenticationComplete);
		Messenger<int>.RemoveListener("StudsDeposited", OnStudsDeposited);
	}

	/// <summary>
	/// The address of the account configuration, from the endpoint document.
	/// </summary>
	public void InitConfig(string url)
	{
		LEGOIDFacade.Instance.ChangeEndpointConfig(url);
	}

	public void ShowLogin()
	{
		LEGOIDFacade.Instance.LogIn();
	}

	public void Logout()
	{
		LEGOIDFacade.Instance.LogOutUser();
		Messenger<bool>.Broadcast("UpdateIconState", false, MessengerMode.DONT_REQUIRE_LISTENER);
	}

	void OnAuthenticationComplete()
	{
		Messenger<bool>.Broadcast("UpdateIconState", GetComponent<LEGOIDCallbackHandler>().Authenticated, MessengerMode.DONT_REQUIRE_LISTENER);
	}

	/// <summary>
	/// The deposited studs leave the player's count for the account's currency; the deposit button
	/// and the overlay are released as after a failure.
	/// </summary>
	void OnStudsDeposited(int studs)
	{
		User.instance.TransferStudsToCurrency(studs);
		Messenger.Broadcast("DepositComplete", MessengerMode.DONT_REQUIRE_LISTENER);
	}
}
