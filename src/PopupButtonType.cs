/// <summary>
/// A popup's buttons, each the index of its button in UIPopupButtonGroup.buttons. NONE is no
/// button: hiding it shows them all.
/// </summary>
public enum PopupButtonType
{
	NONE = -1,
	PLAY,
	RETRY,
	GARAGE,
	CITY
}
