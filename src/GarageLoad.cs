/// <summary>
/// What the garage loads for the user; User holds one for the session.
/// </summary>
public class GarageLoad
{
}
