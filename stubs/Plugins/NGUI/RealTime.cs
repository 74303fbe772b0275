// Stand-in for NGUI's RealTime: the frame's time in real seconds; the stand-in's clock never slows, so it is Time's.
using UnityEngine;

public static class RealTime
{
	public static float deltaTime { get { return Time.deltaTime; } }
}
