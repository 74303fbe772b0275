/*
 * As soon as this component wakes, it destroys its parent game object, taking itself and its
 * siblings with it.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class MovieBillboard : MonoBehaviour
{
    void Awake()
    {
        Destroy(transform.parent.gameObject);
    }
}
