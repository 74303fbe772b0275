/*
 * Swaps each material on this object's renderers between a colour variant and a grayscale variant,
 * both looked up by name in the scene's LandmarkMaterials. The renderers and the lookup are cached
 * on wake, and the SetupBuildings message does the swap. Each material name is reduced to a base
 * name. When active, the base entry is used; when inactive, the base plus "_grayscale" entry is
 * used. The current material is kept when no entry exists.
 */
using UnityEngine;
using System;

public class LandmarkVisual : MonoBehaviour
{
    Renderer[]  m_renderer;
    LandmarkMaterials m_materials;

    void Awake()
    {
        m_materials = FindObjectOfType(typeof(LandmarkMaterials)) as LandmarkMaterials;
        m_renderer = GetComponentsInChildren<Renderer>();
    }

    void SetupBuildings(bool active)
    {
        for (int r = 0; r < m_renderer.Length; r++)
        {
            Material[] newMaterials = new Material[m_renderer[r].materials.Length];
            for (int i = 0; i < m_renderer[r].materials.Length; i++)
            {
                string baseName = string.Empty;

                // A grayscale name such as "Roof_A_grayscale (Instance)" splits on '_' into Roof,
                // A and "grayscale (Instance)". All parts but the last rejoin with '_', giving
                // "Roof_A".
                if (m_renderer[r].materials[i].name.Contains("_grayscale"))
                {
                    string[] parts = m_renderer[r].materials[i].name.Split('_');
                    for (int j = 0; j < parts.Length - 1; j++)
                    {
                        baseName += parts[j];
                        if (parts.Length - 2 != j)
                        {
                            baseName += "_";
                        }
                    }
                }
                else
                {
                    // Reading materials gives per-renderer copies whose names end in "
                    // (Instance)". The name splits on spaces, the last part is dropped and the
                    // rest rejoin with '_', so "Roof (Instance)" gives "Roof".
                    string[] parts = m_renderer[r].materials[i].name.Split(' ');
                    for (int j = 0; j < parts.Length - 1; j++)
                    {
                        if (parts[j] != "Instance")
                        {
                            baseName += parts[j];
                            if (parts.Length - 2 != j)
                            {
                                baseName += "_";
                            }
                        }
                    }
                }


                if (active)
                {
                    if (m_materials.mats.ContainsKey(baseName))
                        newMaterials[i] = m_materials.mats[baseName];
                    else
                    {
                        newMaterials[i] = m_renderer[r].materials[i];
                    }          
                }
                else
                {
                    if (m_materials.mats.ContainsKey(baseName + "_grayscale"))
                        newMaterials[i] = m_materials.mats[baseName + "_grayscale"];
                    else
                    {
                        newMaterials[i] = m_renderer[r].materials[i];
                    }
                }
            }
            // The swap only takes effect once the new array is assigned back as a whole.
            m_renderer[r].materials = newMaterials;
        }
    }
}
