using UnityEngine;

public class LegalPopUpOpener : MonoBehaviour
{
	public GameObject LegalPopUpGO;

	/// <summary>
	/// Handles a click on the Legal UI Opener
	/// </summary>
	void OnClick()
	{
		// Acts only while the pop-up is hidden, then hides this opener.
		if(!LegalPopUpGO.activeSelf)
		{
			LegalPopUpGO.SetActive(true);
			gameObject.SetActive(false);
		}
	}
}
