using UnityEngine;

/// <summary>
/// Marks a popup's progress part, which UIStripDifficultyPopup shows or hides with the badge.
/// </summary>
public class UIProgressIndicatorMobile : MonoBehaviour
{
}
