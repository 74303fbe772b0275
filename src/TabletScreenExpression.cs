/// <summary>
/// tablet mission photo cards
/// </summary>
public enum TabletScreenExpression
{
	Map,
	/// <summary>
	/// The transition entries sit between the end states they connect.
	/// </summary>
	Map_Transition,
	Photo_A,
	Photo_AtoB,
	Photo_B,
	MapGPS
}
