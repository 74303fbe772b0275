// Stand-in for the sign-in SDK's facade: signs in at once as the LEGOID_USER setting and sends requests as that user.
using System;
using UnityEngine;

/// <summary>
/// The SDK's calls. The state lives on the scene's LEGOIDCallbackHandler, which also hands the replies to the game.
/// </summary>
public class LEGOIDFacade
{
	private static LEGOIDFacade s_instance;

	public static LEGOIDFacade Instance { get { return s_instance ?? (s_instance = new LEGOIDFacade()); } }

	/// <summary>The account configuration address the SDK was last given.</summary>
	public string endpointConfig { get; private set; }

	/// <summary>The login screen: the user signs in as LEGOID_USER ("player" by default).</summary>
	public void LogIn() { SignIn(); }

	/// <summary>The sign-up screen: the new account is signed in, as after a login.</summary>
	public void SignUp() { SignIn(); }

	public void GetCurrentUser()
	{
		LEGOIDCallbackHandler handler = Handler();
		if (handler == null) return;
		Debug.Log("LEGOID: current user " + (handler.Authenticated ? handler.userName : "none"));
		if (handler.Authenticated) LEGOIDCallbackHandler.Broadcast("AuthenticationComplete");
	}

	public void LogOutUser()
	{
		LEGOIDCallbackHandler handler = Handler();
		if (handler != null) handler.userName = null;
	}

	public void ChangeEndpointConfig(string url) { endpointConfig = url; }

	/// <summary>Answers with "GetRequestComplete" (text, checksum), or "RequestFail" (error).</summary>
	public void GetRequest(string url, string contentType) { Send(url, contentType, null, "GetRequestComplete"); }

	/// <summary>Answers with "GenericPostRequestComplete" (text, checksum), or "RequestFail" (error).</summary>
	public void GenericPostRequest(string url, string contentType, byte[] data)
	{
		Send(url, contentType, data ?? new byte[0], "GenericPostRequestComplete");
	}

	private void SignIn()
	{
		LEGOIDCallbackHandler handler = Handler();
		if (handler == null) return;
		handler.userName = Environment.GetEnvironmentVariable("LEGOID_USER") ?? "player";
		LEGOIDCallbackHandler.Broadcast("AuthenticationComplete");
	}

	private void Send(string url, string contentType, byte[] data, string reply)
	{
		LEGOIDCallbackHandler handler = Handler();
		if (handler != null) handler.StartCoroutine(handler.Request(url, contentType, data, reply));
	}

	private static LEGOIDCallbackHandler Handler()
	{
		LEGOIDCallbackHandler handler = UnityEngine.Object.FindObjectOfType<LEGOIDCallbackHandler>();
		if (handler == null) Debug.LogWarning("LEGOID: no LEGOIDCallbackHandler in the scene");
		return handler;
	}
}
