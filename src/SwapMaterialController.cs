/*
 * Holds a name-keyed set of materials. On Start, it asks every SwapMobileMaterial in the scene to
 * swap its materials for the "_Mobile" variants found here. The lookup is filled in Awake, which
 * Unity runs before any Start.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class SwapMaterialController : MonoBehaviour
{
    public Material[] materials;
    private Dictionary<string, Material> m_materials = new Dictionary<string, Material>();
	
    private void Awake()
    {
        for (int i = 0; i < materials.Length; i++)
        {
            if (!m_materials.ContainsKey(materials[i].name))
            {
                m_materials.Add(materials[i].name, materials[i]);
            }
        }
        materials = null;
    }
    private void Start()
    {
        SwapMobileMaterial[] _objs = FindObjectsOfType(typeof(SwapMobileMaterial)) as SwapMobileMaterial[];
        for (int i = 0; i < _objs.Length; i++)
        {
            if (_objs[i])
            {
                _objs[i].Swap(this);
            }
        }
    }
    public Material GetMoblieMaterial(string name)
    {
        // Only the text before the first space counts, so "Wall (Instance)" looks up
        // "Wall_Mobile"; null means there is no variant.
        string[] _splits = name.Split(' ');
        if (!m_materials.ContainsKey(_splits[0]+"_Mobile"))
            return null;

        return m_materials[_splits[0] + "_Mobile"];
    }
}
