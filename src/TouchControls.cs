/*
 * Empty marker component; SwapControls toggles its enabled state.
 */
using UnityEngine;

public class TouchControls : MonoBehaviour {
}
