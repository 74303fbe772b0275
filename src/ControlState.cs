/// <summary>
/// How the player steers: by tilt, by touch, or by the job's only control (defaultControl).
/// </summary>
public enum ControlState
{
	Accelerometer,
	TouchControl,
	defaultControl
}
