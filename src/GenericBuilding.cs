using UnityEngine;

/// <summary>
/// A building's two looks: NeighborhoodBuildings gives its renderers the unlocked (coloured) or the
/// locked (grey) material.
/// </summary>
public class GenericBuilding : MonoBehaviour
{
    public Material unlockedMaterial;
    public Material lockedMaterial;
}
