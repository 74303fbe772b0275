using System;

public static class EnumExtensions
{
	/// <summary>
	/// The bit position of a one-bit flag value, for indexing arrays by flag enums: 1 gives 0, 2
	/// gives 1, 4 gives 2.
	/// </summary>
	public static int ToIndex(this Enum value)
	{
		uint bits = (uint)Convert.ToInt64(value);
		int index = 0;
		while ((bits >>= 1) != 0)
		{
			index++;
		}
		return index;
	}
}
