using System;

/// <summary>
/// The game's minifigs. Each one is named by the part of its facial expressions before the
/// underscore: Pilot_Happy is the Pilot's.
/// </summary>
public class MinifigFactory : SingletonBehaviour<MinifigFactory>
{
	/// <summary>
	/// Unlocks every minifig in the player's save.
	/// </summary>
	public void UnlockedAllMinifigs()
	{
		foreach (MinifigFacialExpression expression in Enum.GetValues(typeof(MinifigFacialExpression)))
		{
			SingletonBehaviour<User>.instance.SetMinifigUnlocked(expression.ToString().Split('_')[0], true);
		}
	}
}
