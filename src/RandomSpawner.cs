/*
 * Spawns count copies of prefab once at Start. Each copy gets a random size between minSize and
 * maxSize and a random point within a square of half-width radius around this object.
 */
using UnityEngine;


public class RandomSpawner : MonoBehaviour
{
	public GameObject prefab;
	public int count = 100;
	public float radius = 50f;
	public Vector3 minSize = new Vector3(1f, 1f, 1f);
	public Vector3 maxSize = new Vector3(5f, 20f, 5f);

	void Start()
	{

		for (int i = 0; i < count; i++)
		{
			Vector3 size = new Vector3(
				Random.Range(minSize.x, maxSize.x),
				Random.Range(minSize.y, maxSize.y),
				Random.Range(minSize.z, maxSize.z));

			Vector3 position = transform.position + new Vector3(
				Random.Range(-radius, radius),
				size.y * 0.5f,	//place on the ground
				Random.Range(-radius, radius));

			GameObject go = Instantiate(prefab, position, Quaternion.identity) as GameObject;
			go.transform.localScale = size;
		}
	}
}
