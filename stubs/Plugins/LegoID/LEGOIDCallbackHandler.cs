// Stand-in for the sign-in SDK's callback handler: the signed-in user, the login screen's place, and the replies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

/// <summary>
/// Replies reach the game as the game's Messenger events, found by name as the SDK's native side finds its receiver.
/// </summary>
public class LEGOIDCallbackHandler : MonoBehaviour
{
	public float xMin;
	public float yMin;
	public float width = 1f;
	public float height = 1f;
	public string experience = string.Empty;

	public string userName { get; internal set; }

	public bool Authenticated { get { return !string.IsNullOrEmpty(userName); } }

	/// <summary>Places the login screen at xMin, yMin, width, height; there is no screen here.</summary>
	public void SetScreenLocation() { }

	/// <summary>Applies experience to the SDK's requests; the stand-in's requests carry none.</summary>
	public void SetExperienceAndEndpoint() { }

	/// <summary>A request as the signed-in user (an Authorization header); the reply's checksum is its Checksum header.</summary>
	internal IEnumerator Request(string url, string contentType, byte[] data, string reply)
	{
		Dictionary<string, string> headers = new Dictionary<string, string>();
		headers[data == null ? "Accept" : "Content-Type"] = contentType;
		if (Authenticated) headers["Authorization"] = "Bearer " + userName;
		WWW www = new WWW(url, data, headers);
		yield return www;
		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.Log("LEGOID: " + url + " failed: " + www.error);
			Broadcast("RequestFail", www.error);
			yield break;
		}
		string checksum;
		www.responseHeaders.TryGetValue("CHECKSUM", out checksum);
		Debug.Log("LEGOID: " + url + " answered " + www.text);
		Broadcast(reply, www.text, checksum ?? string.Empty);
	}

	/// <summary>Messenger, Messenger&lt;string&gt; or Messenger&lt;string, string&gt;.Broadcast, no listener required.</summary>
	internal static void Broadcast(string eventType, params string[] args)
	{
		Type messenger = Type.GetType((args.Length == 0 ? "Messenger" : "Messenger`" + args.Length) + ", Assembly-CSharp");
		if (messenger == null) return;
		if (args.Length > 0) messenger = messenger.MakeGenericType(Array.ConvertAll(args, a => typeof(string)));
		MethodInfo broadcast = messenger.GetMethod("Broadcast");
		object[] values = new object[args.Length + 2];
		values[0] = eventType;
		args.CopyTo(values, 1);
		values[args.Length + 1] = Enum.Parse(broadcast.GetParameters()[args.Length + 1].ParameterType, "DONT_REQUIRE_LISTENER");
		try
		{
			broadcast.Invoke(null, values);
		}
		catch (TargetInvocationException e)
		{
			ExceptionDispatchInfo.Capture(e.InnerException).Throw();
		}
	}
}
