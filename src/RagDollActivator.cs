/*
 * Holds a ragdoll still under its Animator, then lets it fall. Start makes every child Rigidbody
 * kinematic and starts a coroutine. After a random 2 to 5 seconds, the coroutine removes the
 * Animator and hands the bodies to physics.
 */
using System;
using UnityEngine;
using System.Collections;

public class RagDollActivator : MonoBehaviour
{
    private Rigidbody[] _bodies;

    private void Start()
    {
        _bodies = GetComponentsInChildren<Rigidbody>();

        for (int i = 0; i < _bodies.Length; i++)
        {
            _bodies[i].isKinematic = true;
        }

        StartCoroutine("ActivateRagDoll");
    }

    private IEnumerator ActivateRagDoll()
    {
        yield return new WaitForSeconds(UnityEngine.Random.Range(2f, 5f));
        // The Animator is removed before the bodies are released, so it no longer poses the bones
        // once physics takes over.
        Destroy(GetComponent<Animator>());
        for (int i = 0; i < _bodies.Length; i++)
        {
            _bodies[i].isKinematic = false;
        }
    }

    private void Update()
    {

    }
}
