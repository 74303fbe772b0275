using UnityEngine;

/// <summary>
/// The police chase's player car, which captures the fleeing one.
/// </summary>
public class CaptureBehaviour : MonoBehaviour
{
}
