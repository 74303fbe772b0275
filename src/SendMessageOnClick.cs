using UnityEngine;

/// <summary>
/// A button that broadcasts its message through Messenger when tapped (NGUI sends OnClick).
/// </summary>
public class SendMessageOnClick : MonoBehaviour
{
	public string message;

	void OnClick()
	{
		Messenger.Broadcast(message);
	}
}
