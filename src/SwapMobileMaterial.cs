/*
 * Replaces each material on this object's renderer with the controller's mobile variant, keeping
 * any slot that has no variant. The result is assigned as per-renderer instance materials.
 */
using UnityEngine;

public class SwapMobileMaterial : MonoBehaviour
{

	public void Swap(SwapMaterialController controller)
	{
		Renderer _renderer = GetComponent<Renderer>();
		Material[] toSList = new Material[_renderer.sharedMaterials.Length];

		for(int i=0;i< _renderer.sharedMaterials.Length;i++)
		{
			Material mobileMat = controller.GetMoblieMaterial(_renderer.sharedMaterials[i].name);

			if (mobileMat!=null)
			{
				toSList[i] = mobileMat;
			}
			else
			{
				toSList[i] = _renderer.sharedMaterials[i];
			}
		}

		_renderer.materials = toSList;
	}

}
