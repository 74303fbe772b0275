using UnityEngine;

/// <summary>
/// The camera's close underwater fog, an image effect; nothing is rendered here.
/// </summary>
public class UnderwaterEffect : MonoBehaviour
{
}
