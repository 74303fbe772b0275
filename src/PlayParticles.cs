/*
 * Every interval seconds, plays all listed particle systems while the rigidbody moves faster than
 * 15 units per second and the boat is not jumping.
 */
using UnityEngine;
using System.Collections;

public class PlayParticles : MonoBehaviour
{
	public ParticleSystem[] particles;
	public float interval=1.0f;
	public PhysicsBoat boat;
	
	void Awake()
	{
		// Replaces any boat set in the Inspector with the PhysicsBoat on this object.
		boat=GetComponent<PhysicsBoat>();
	}

	// Use this for initialization
	void Start ()
	{
		StartCoroutine("Play");
	}
	
	IEnumerator Play()
	{
		while(true)
		{
			if(rigidbody.velocity.magnitude>15 && !boat.Jump)
			{
				for(int i=0;i<particles.Length;i++)
				{
					particles[i].Play();
				}
			}
			yield return new WaitForSeconds(interval);
		}
	}
}
