using UnityEngine;

/// <summary>
/// UI Transfer popup opener.
/// This class opens the success of failure popup that appears
/// whenever the player is receiving a success or failure result from his deposit request.
/// </summary>
public class UITransferPopupOpener : MonoBehaviour
{
	public GameObject PopupGO;

	/// <summary>
	/// Awake this instance. Listens to the success and failure messenger calls.
	/// </summary>
	void Awake()
	{
		// Registered for the object's whole lifetime, so results arrive even while PopupGO is
		// hidden.
		Messenger<bool>.AddListener("TransferResultReceived", OnTransferResultReceived);
	}

	/// <summary>
	/// Raises the destroy event. Removes the listener to the success or failure messenger calls.
	/// </summary>
	void OnDestroy()
	{
		Messenger<bool>.RemoveListener("TransferResultReceived", OnTransferResultReceived);
	}

	/// <summary>
	/// Raises the transfer result received event.
	/// </summary>
	/// <param name="isSuccess">If set to <c>true</c> is success.</param>
	void OnTransferResultReceived(bool isSuccess)
	{
		// Both outcomes reuse one popup and only swap the icon. PopupGO needs a child named icon
		// with a UISprite.
		if(isSuccess)
		{
			PopupGO.SetActive(true);
			PopupGO.transform.Find("icon").gameObject.GetComponent<UISprite>().spriteName = "transfertSuccess";
		}
		else
		{
			PopupGO.SetActive(true);
			PopupGO.transform.Find("icon").gameObject.GetComponent<UISprite>().spriteName = "transfertFail";
		}
	}

	/// <summary>
	/// Raises the close popup event.
	/// </summary>
	public void OnClosePopup()
	{
		PopupGO.SetActive(false);
	}
}
