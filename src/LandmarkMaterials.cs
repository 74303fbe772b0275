/*
 * On wake, builds a name-keyed lookup from the inspector materials, then drops the array. Null
 * entries are skipped, and the first of any duplicate names wins.
 */
using UnityEngine;
using System.Collections.Generic;

public class LandmarkMaterials : MonoBehaviour
{
    public Material[] materials;

    public Dictionary<string, Material> mats = new Dictionary<string,Material>();

    void Awake()
    {
		Initialize();
    }
	
	private void Initialize()
	{
		for(int i=0;i<materials.Length;i++)
		{
			if (materials[i] != null && !mats.ContainsKey(materials[i].name))
            {
                mats.Add(materials[i].name, materials[i]);
            }
		}
		
		materials = null;
	}
}
