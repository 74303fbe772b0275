// Stand-in for the Interpolate plug-in: its easing curves, computed for real.
using System;

public static class Interpolate
{
	/// <summary>
	/// The value eased from start over distance when elapsedTime of duration has passed; the time is
	/// held within the duration, so the curve ends at start + distance.
	/// </summary>
	public delegate float Function(float start, float distance, float elapsedTime, float duration);

	public enum EaseType
	{
		EaseOutCubic,
		EaseOutCirc
	}

	public static Function Ease(EaseType type)
	{
		return type == EaseType.EaseOutCubic ? EaseOutCubic : EaseOutCirc;
	}

	/// <summary>The time still to go, from -1 at the start to 0 at the end.</summary>
	private static float Left(float elapsedTime, float duration)
	{
		return Math.Min(1f, Math.Max(0f, elapsedTime / duration)) - 1f;
	}

	private static float EaseOutCubic(float start, float distance, float elapsedTime, float duration)
	{
		float t = Left(elapsedTime, duration);
		return start + distance * (t * t * t + 1f);
	}

	private static float EaseOutCirc(float start, float distance, float elapsedTime, float duration)
	{
		float t = Left(elapsedTime, duration);
		return start + distance * (float)Math.Sqrt(1f - t * t);
	}
}
