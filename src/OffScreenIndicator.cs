/*
 * Each frame this object is placed as a marker for target relative to player, once both target and
 * a main camera exist. In circle mode it circles the player in world space. Otherwise it moves in
 * screen pixels, but only while target is out of view and within distance of the player, and it
 * keeps its last pose the rest of the time.
 */
using UnityEngine;

public class OffScreenIndicator : MonoBehaviour 
{
	public Transform target;
	public Transform player;
	public Transform arrow;
	public bool circle;
	public float distance = 200.0f;
	public float minScale = 0.1f;
	public float maxScale = 0.5f;
	public float radius = 2.5f;
	public float offset = 40.0f;
	
	private Vector3 initpos;
	
	void Update() 
	{
		if (target && Camera.main) 
		{
			// The viewport point is pushed out to the near clip plane, and its x and y are scaled
			// by the screen size below.
			Vector3 position = MathUtil.ClosestPointInViewport(target.position) + new Vector3(0, 0, Camera.main.nearClipPlane);
			if (circle)
			{
				CircleShape(position);
			}
			else
			{
				float dist = Vector3.Distance(player.transform.position, target.position);
				if (!MathUtil.IsInViewport(target.position) && dist <= distance)
				{
					transform.localPosition = new Vector3(position.x * Screen.width, position.y * Screen.height, 0);
					Pivot(position);
					float angle = Rotation(position);
					transform.localRotation = Quaternion.AngleAxis(angle, Vector3.up);
				}
			}
		}
	}
	
	private void CircleShape(Vector3 viewportPos)
	{
		// The marker sits radius units from the player toward the target, at height 4. It is
		// turned to face the target and tilted 90 degrees about X.
		transform.position = player.position + (target.position - player.position).normalized * radius;
		transform.position = new Vector3(transform.position.x, 4, transform.position.z);
		transform.rotation = Quaternion.AngleAxis(Mathf.Atan2(target.position.x - player.position.x, target.position.z - player.position.z) * Mathf.Rad2Deg, Vector3.up) * Quaternion.AngleAxis(90, Vector3.right);
	}
	
	private void Pivot(Vector3 position)
	{
		// Near an edge the marker is pulled inward. At x = 0.05 it moves right by offset * 0.75,
		// which is 30 pixels with the default offset of 40. The y checks run last, so in a corner
		// their arrow rotation is the one that stays.
		if (position.x < 0.1)
		{
			arrow.localRotation = Quaternion.Euler(0, 0, -90);
			transform.localPosition += Vector3.right * offset * (1.25f - position.x * 10);
		}
		else if (position.x > 0.9)
		{
			arrow.localRotation = Quaternion.Euler(0, 0, 90);
			transform.localPosition -= Vector3.right * offset * (position.x * 10 - 9);
		}
		if (position.y < 0.1)
		{
			arrow.localRotation = Quaternion.Euler(0, 0, 0);
			transform.localPosition += Vector3.up * offset * (1.1f - position.y * 10);
		}
		else if (position.y > 0.9)
		{
			arrow.localRotation = Quaternion.Euler(0, 0, 180);
			transform.localPosition -= Vector3.up * offset * (position.y * 10 - 9);
		}
	}
	
	private Vector2 Scale(Vector3 scale, float dist)
	{
		Vector2 s = scale;
		if (distance > 0) 
		{
			s.x = maxScale * (1 - (dist/distance));
			s.y = maxScale * (1 - (dist/distance));
		}
		s.x = Mathf.Clamp(s.x, minScale, maxScale);
		s.y = Mathf.Clamp(s.y, minScale, maxScale);
		return s;
	}
	
	private float Rotation(Vector3 position)
	{
		return Mathf.Atan2(position.x, position.y) * Mathf.Rad2Deg;
	}
}
