/*
 * Holds the two stud materials that building renderers use when unlocked or locked.
 */
using UnityEngine;

public class BuildingVisual : MonoBehaviour
{
    public Material unlockedStuds;
    public Material lockedStuds;
}
