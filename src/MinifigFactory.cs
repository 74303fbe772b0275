using System;
using UnityEngine;

/// <summary>
/// The game's minifigs. Each one is named by the part of its facial expressions before the
/// underscore: Pilot_Happy is the Pilot's. The scene gives the factory the body materials and
/// the accessory prefabs minifigs are dressed with.
/// </summary>
public class MinifigFactory : SingletonBehaviour<MinifigFactory>
{
	public Material[] materials = new Material[0];
	public GameObject[] accessories = new GameObject[0];

	/// <summary>
	/// Unlocks every minifig in the player's save.
	/// </summary>
	public void UnlockedAllMinifigs()
	{
		foreach (MinifigFacialExpression expression in Enum.GetValues(typeof(MinifigFacialExpression)))
		{
			SingletonBehaviour<User>.instance.SetMinifigUnlocked(expression.ToString().Split('_')[0], true);
		}
		SingletonBehaviour<User>.instance.Save();
	}

	/// <summary>
	/// Dresses the minifig as the data says: its renderers get the body material, and a copy of
	/// each accessory is put on it. A name the factory does not hold is skipped with a warning.
	/// </summary>
	public void Outfit(Transform minifig, SkinnedMeshRenderer[] renderers, MinifigData data)
	{
		Material material = Array.Find(materials, m => m.name == data.material);
		if (material == null)
		{
			Debug.LogWarning("MinifigFactory: no material named " + data.material);
		}
		else
		{
			foreach (SkinnedMeshRenderer renderer in renderers)
			{
				renderer.sharedMaterial = material;
			}
		}
		foreach (AccessoryData accessory in data.accessories)
		{
			GameObject prefab = Array.Find(accessories, a => a.name == accessory.name);
			if (prefab == null)
			{
				Debug.LogWarning("MinifigFactory: no accessory named " + accessory.name);
				continue;
			}
			GameObject worn = Instantiate(prefab) as GameObject;
			worn.transform.parent = minifig;
			worn.transform.localPosition = Vector3.zero;
			worn.transform.localRotation = Quaternion.identity;
		}
	}
}
