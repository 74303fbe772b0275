using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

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

	/// <summary>
	/// Whether the flag is one of the flags set in mask: Passenger_A is set in Passenger_A |
	/// Freigth_A.
	/// </summary>
	public static bool IsSet(this Enum flag, Enum mask)
	{
		return (Convert.ToInt64(flag) & Convert.ToInt64(mask)) != 0;
	}

	/// <summary>
	/// The indices (as ToIndex gives them) of the train kinds set in the mask, lowest first.
	/// </summary>
	public static List<int> GetTemplate(this TrainType mask)
	{
		List<int> indices = new List<int>();
		foreach (TrainType kind in Enum.GetValues(typeof(TrainType)))
		{
			if (kind.IsSet(mask))
			{
				indices.Add(kind.ToIndex());
			}
		}
		return indices;
	}

	/// <summary>
	/// The member of T named text, or whose Description reads text: VehicleType's "SPACE" and
	/// "Space" both give SPACE. Throws ArgumentException when no member matches.
	/// </summary>
	public static T GetEnumFromString<T>(string text)
	{
		foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static))
		{
			DescriptionAttribute description = (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
			if (field.Name == text || (description != null && description.Description == text))
			{
				return (T)field.GetValue(null);
			}
		}
		throw new ArgumentException("No " + typeof(T).Name + " named " + text);
	}
}
