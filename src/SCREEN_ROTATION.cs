/// <summary>
/// Fixed portrait and landscape orientations, upright or inverted, plus three auto modes.
/// </summary>
public enum SCREEN_ROTATION
{
	PORTRAIT_NORMAL,
	LANDSCAPE_NORMAL,
	PORTRAIT_INVERTED,
	LANDSCAPE_INVERTED,
	LANDSCAPE_AUTO,
	PORTRAIT_AUTO,
	AUTO
}
