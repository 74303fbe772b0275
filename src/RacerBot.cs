using UnityEngine;

/// <summary>
/// The race's opponent car.
/// </summary>
public class RacerBot : MonoBehaviour
{
}
