using UnityEngine;

public class UIStripDifficultyPopup : MonoBehaviour
{
	private UIProgressIndicatorMobile progress;
	private UIBadgeManagerMobile badge;
	
	/// <summary>
	/// Listens for the whole lifetime, so a badge can strip the popup while this object is hidden.
	/// </summary>
	void Awake()
	{
		Messenger<bool>.AddListener("StripDifficultyUI", StripDifficultyPopup);
	}
	
	void OnDestroy()
	{
		Messenger<bool>.RemoveListener("StripDifficultyUI", StripDifficultyPopup);
	}
	
	/// <summary>
	/// Raises the strip difficulty popup event.
	/// </summary>
	/// <param name="e">If set to <c>true</c> e.</param>
	public void StripDifficultyPopup(bool e)
	{
		// The lookups are cached and retried while either is null. FindObjectOfType skips inactive
		// objects, so a badge hidden before the first call cannot be found.
		if(progress == null || badge == null) {
			progress = FindObjectOfType(typeof(UIProgressIndicatorMobile)) as UIProgressIndicatorMobile;
			badge = FindObjectOfType(typeof(UIBadgeManagerMobile)) as UIBadgeManagerMobile;
		}
		
		if(progress != null && badge != null) {
			progress.gameObject.SetActive(e);
			badge.gameObject.SetActive(e);
		}
	}
}
