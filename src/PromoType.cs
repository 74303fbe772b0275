/*
 * Lists promo kinds; each but Hide carries a Description naming its category: bonus, unlock, swap
 * or multiplier.
 */
using System.ComponentModel;

/// <summary>
/// promo/tut types.
/// </summary>
public enum PromoType
{
	[Description("bonus")]
	Studs,
	[Description("bonus")]
	Parts,
	[Description("unlock")]
	Vehicle,
	[Description("unlock")]
	Building,
	[Description("unlock")]
	Minifig,
	[Description("unlock")]
	Prop,
	[Description("swap")]
	Special,
	[Description("multiplier")]
	Multiplier,
	[Description("unlock")]
	SpecialBuilding,
	Hide
}
