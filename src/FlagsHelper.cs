using System;

public static class FlagsHelper
{
	/// <summary>
	/// Whether flags holds any bit of flag: ShipWreck is set in ChestHideout | ShipWreck.
	/// </summary>
	public static bool IsSet<T>(T flags, T flag) where T : struct
	{
		return (Convert.ToInt64(flags) & Convert.ToInt64(flag)) != 0;
	}
}
