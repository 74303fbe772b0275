/*
 * Trigger zone that, when an Enemy-tagged object enters within distance of the player, disables
 * its NavAgentFlee and then turns it each frame to face the player.
 */
using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
public class CornerThiefEvent : MonoBehaviour
{
	public float smooth=10;
	public float distance=20;
	
	private GameObject player;
	private bool update=false;
	private Transform target;
	
	void Awake()
	{
		player=GameObject.FindGameObjectWithTag("Player");
		
		GetComponent<SphereCollider>().isTrigger=true;
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.tag=="Enemy" && Vector3.Distance(player.transform.position,other.transform.position)<=distance)
		{
			other.GetComponent<NavAgentFlee>().enabled=false;
			target=other.transform;
			update=true;
		}
	}
	
	void Update()
	{
		if(update && target!=null)
		{
			// Slerp by smooth*deltaTime turns a fraction of the remaining angle each frame; smooth
			// 10 at 60 fps is about one sixth.
			target.forward=Vector3.Slerp(target.forward,(player.transform.position-target.position).normalized,smooth*Time.deltaTime);
		}
	}
}
