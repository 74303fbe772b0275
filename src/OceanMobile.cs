/*
 * Chooses the ocean by Android API level: below 18 it removes the Skybox, sets the shorter far
 * clip and spawns the low prefab; otherwise it uses the longer clip and the high prefab. With
 * parent set, the ocean is attached here; without it, this object destroys itself in Start.
 */
using UnityEngine;

public class OceanMobile : MonoBehaviour
{
	public GameObject prefabHigh;
	public GameObject prefabLow;
	public Vector2 farClipPlane= new Vector2(200,350);
	public bool parent=false;

	void Awake()
	{
		if(GameController.GetAndroidAPI()<18)
		{
			Destroy (GetComponent<Skybox>());
			Camera.main.farClipPlane=farClipPlane.x;
			GameObject ocean=Instantiate(prefabLow) as GameObject;
			if(parent)
			{
				ocean.transform.parent=transform;
				ocean.transform.localPosition=Vector3.zero;
			}
		}
		else
		{
			Camera.main.farClipPlane=farClipPlane.y;
			GameObject ocean=Instantiate(prefabHigh) as GameObject;
			if(parent)
			{
				ocean.transform.parent=transform;
				ocean.transform.localPosition=Vector3.zero;
			}
		}
	}

	void Start()
	{
		if(!parent)Destroy(gameObject);
	}
}
