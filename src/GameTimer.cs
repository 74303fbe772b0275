using UnityEngine;

/// <summary>
/// A minigame's clock: the seconds remaining.
/// </summary>
public class GameTimer : MonoBehaviour
{
	public float remaining;
}
