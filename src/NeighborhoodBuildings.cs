/*
 * Gives every building mesh under this object its locked or unlocked look. Renderers are split
 * once on wake. Those whose names contain "studs" get the stud materials from the scene's
 * BuildingVisual. The rest take the material their parent's GenericBuilding holds for that state.
 * SetupBuildings applies the choice, then broadcasts UpdateMaterials to this object and its
 * children.
 */
using UnityEngine;
using System.Collections.Generic;

public class NeighborhoodBuildings : MonoBehaviour
{
    BuildingVisual  m_visual;
    MeshRenderer[]  m_renderer;
	List<MeshRenderer> m_studsRenderer = new List<MeshRenderer>();
	List<MeshRenderer> m_meshRenderer = new List<MeshRenderer>();

    void Awake()
    {
        m_visual = FindObjectOfType(typeof(BuildingVisual)) as BuildingVisual;
		InitializeRenderer();
    }

	private void InitializeRenderer()
	{
		
        m_renderer = GetComponentsInChildren<MeshRenderer>();
		for(int i=0;i<m_renderer.Length;i++)
        {
			if(m_renderer[i].name.Contains("studs"))
			{
				m_studsRenderer.Add(m_renderer[i]);
			}
			else
			{
				m_meshRenderer.Add(m_renderer[i]);
			}			
		}
		
		m_renderer = null;
	}
	
	 public void SetupBuildings(bool active)
    {
        // With no BuildingVisual in the scene nothing changes, not even the non-stud meshes.
        if(m_visual == null)
            return;

		foreach(MeshRenderer _renderer in m_meshRenderer)
		{
			// Each non-stud renderer's parent is expected to carry a GenericBuilding.
			GenericBuilding _genericBuilding = _renderer.transform.parent.GetComponent<GenericBuilding>();
			
			if(active)
	            _renderer.sharedMaterial = _genericBuilding.unlockedMaterial;
	        else
	            _renderer.sharedMaterial = _genericBuilding.lockedMaterial;		
		}

        
        for (int i = 0; i < m_studsRenderer.Count; i++)
        {
            if (active)
            {
                // Replaces the whole material array with one material, dropping any extra slots.
                m_studsRenderer[i].sharedMaterials = new Material[] { m_visual.unlockedStuds };
            }
            else
            {
                m_studsRenderer[i].sharedMaterials = new Material[] { m_visual.lockedStuds };
            }
        }
        
        BroadcastMessage("UpdateMaterials", SendMessageOptions.DontRequireReceiver);
    }
	
}
