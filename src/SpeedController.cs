using UnityEngine;

/// <summary>
/// Sets the pace of a running minigame.
/// </summary>
public class SpeedController : MonoBehaviour
{
}
