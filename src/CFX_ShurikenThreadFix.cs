/*
 * Turns off emission on every child particle system each time the object is enabled. A coroutine
 * then turns emission back on and plays each system one frame later, so none of them emit on the
 * enabling frame.
 */
using UnityEngine;
using System.Collections;

public class CFX_ShurikenThreadFix : MonoBehaviour
{
    ParticleSystem[] systems;

    void OnEnable()
    {
        systems = GetComponentsInChildren<ParticleSystem>();
        foreach (var system in systems)
            system.enableEmission = false;
        StartCoroutine("WaitFrame");
    }

    IEnumerator WaitFrame()
    {
        yield return null;
        foreach (var ps in systems)
        {
            ps.enableEmission = true;
            ps.Play();
        }
    }
}
