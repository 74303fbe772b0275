/*
 * Marks an enemy that can be caught: on start it announces CreateEnemy and listens for
 * CompleteLevel. The first OnCatch disables the enemy's movement, plays the pushed animation and
 * broadcasts CatchEnemy. Unless the level is complete, it then spawns the catch sequence prefab,
 * dresses that prefab's Burglar child with this enemy's material and accessories, and destroys
 * itself at once; otherwise it is destroyed after four seconds.
 */
using UnityEngine;

using System;

public class Catchable : MonoBehaviour
{
	public GameObject catchSequencePrefab;
	
	private bool m_caught=false;
	private bool m_completed;
	
	void Start()
	{
		Messenger.Broadcast("CreateEnemy");
		Messenger<bool>.AddListener("CompleteLevel",OnCompleteLevel);
	}
	
	void OnDestroy()
	{
		Messenger<bool>.RemoveListener("CompleteLevel",OnCompleteLevel);
	}
	
	void OnCatch()
	{
		// Later catches are ignored, so CatchEnemy is broadcast once per enemy.
		if (m_caught) return;
		
		SendMessage("OnSetMovementEnabled", false, SendMessageOptions.DontRequireReceiver);
		
		GetComponentInChildren<Animator>().SetBool("pushed", true);
		m_caught = true;
		
		Messenger.Broadcast("CatchEnemy");
		
		if (null != catchSequencePrefab && !m_completed)
		{
			// The sequence faces 90 degrees around the vertical axis from the enemy's facing.
			GameObject catchSequence = Instantiate(catchSequencePrefab, transform.position, transform.rotation * Quaternion.AngleAxis(-90f, Vector3.up)) as GameObject;
			
			// Clone character
			Transform clone=catchSequence.transform.FindChild("Burglar");			
			SkinnedMeshRenderer renderer=catchSequence.transform.FindChild("mesh_Burglar_LOD0").GetComponent<SkinnedMeshRenderer>();
			
			// add Accessories
			MinifigAccessory[] accessorys=GetComponentsInChildren<MinifigAccessory>();
			AccessoryData[] tmpAccessorys=new AccessoryData[accessorys.Length];
			for(int i=0;i<accessorys.Length;i++)
			{
				// The (Clone) suffix that Unity adds to instantiated objects is stripped before
				// the name goes into AccessoryData.
				tmpAccessorys[i]=new AccessoryData(accessorys[i].name.Replace("(Clone)",string.Empty));
			}
			
			// Outfit Burglar
			MinifigData data=new MinifigData(GetComponentInChildren<SkinnedMeshRenderer>().sharedMaterial.name,tmpAccessorys);
			MinifigFactory.instance.Outfit(clone,new SkinnedMeshRenderer[]{renderer},data);
			
			Messenger<ThiefRaidAudio.AudioEnum,string>.Broadcast("Audio",ThiefRaidAudio.AudioEnum.WireDown);
			Messenger<ThiefRaidAudio.AudioEnum, string>.Broadcast("Audio", ThiefRaidAudio.AudioEnum.WireUp);
			
            Destroy(gameObject);
		}
		else
		{
			Destroy(gameObject, 4f);
		}
	}
	
	void OnCompleteLevel(bool win)
	{
		m_completed=true;
	}
}
