using UnityEngine;

/// <summary>
/// The area the city's top-down camera stays in. ArcticTransition switches it off while the boat
/// trip moves the camera, so leaving the area triggers nothing meanwhile.
/// </summary>
public class TopDownBoundingArea : MonoBehaviour
{
}
