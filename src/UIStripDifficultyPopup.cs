using UnityEngine;

public class UIStripDifficultyPopup : MonoBehaviour
{
	private UIProgressIndicatorMobile progress;
	private UIBadgeManagerMobile badge;
	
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
