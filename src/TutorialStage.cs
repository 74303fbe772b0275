/// <summary>
/// The city tutorial's stages in the order they are played; a later stage compares greater, and
/// Completed is the last.
/// </summary>
public enum TutorialStage
{
	None,
	Construction,
	ShowVehicleUnlocked,
	Completed
}
