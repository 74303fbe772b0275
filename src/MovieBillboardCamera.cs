/*
 * Removes this component from its game object as soon as it wakes.
 */
using UnityEngine;

public class MovieBillboardCamera : MonoBehaviour
{
    void Awake()
    {
        Destroy(this);
    }
}
