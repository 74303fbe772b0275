/*
 * Exposes the purchase button that Neighborhood binds to its Purchase method.
 */
using UnityEngine;

public class UINeighborhood : MonoBehaviour
{
    public UIButton unlockButton;
}
