using UnityEngine;

/// <summary>
/// Keeps the camera distance behind and height above the player, easing there at followSmooth per
/// second, and looking at it.
/// </summary>
public class CameraFollow : MonoBehaviour
{
	public Transform target;
	public float distance = 10f;
	public float height = 3f;
	public float followSmooth = 5f;

	private void Start()
	{
		if (null == target)
		{
			GameObject player = GameObject.FindGameObjectWithTag("Player");
			if (player)
			{
				target = player.transform;
			}
		}
	}

	private void LateUpdate()
	{
		if (!target)
		{
			return;
		}
		Vector3 wanted = target.position - target.forward * distance + Vector3.up * height;
		transform.position = Vector3.Lerp(transform.position, wanted, followSmooth * Time.deltaTime);
		transform.rotation = Quaternion.LookRotation(target.position - transform.position);
	}
}
