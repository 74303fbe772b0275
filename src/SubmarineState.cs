/// <summary>
/// Whether the submarine is free (ok) or still on its way to a pose it was sent to (moving).
/// </summary>
public enum SubmarineState
{
	ok,
	moving
}
