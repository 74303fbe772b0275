/// <summary>
/// special promo/tut
/// </summary>
public enum PromoSpecial
{
	/// <summary>
	/// RaidSwap is 0, the default for an unset value.
	/// </summary>
	RaidSwap,
	CoastFemale,
	FireChief,
	Filter
}
