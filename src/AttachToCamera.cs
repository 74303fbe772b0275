using UnityEngine;

/// <summary>
/// Marks the full-screen fade that rides in front of the camera (the photo's flash is on it).
/// </summary>
public class AttachToCamera : MonoBehaviour
{
}
