using UnityEngine;

/// <summary>
/// Where world points fall in the main camera's view, in viewport units (0 to 1 across the view).
/// </summary>
public static class MathUtil
{
	/// <summary>
	/// The point of the view nearest to where the world point shows, z 0. A point behind the camera
	/// is mirrored back, then pushed out from the centre to the edge on its side; one straight
	/// behind goes to the bottom edge.
	/// </summary>
	public static Vector3 ClosestPointInViewport(Vector3 position)
	{
		Vector3 viewport = Camera.main.WorldToViewportPoint(position);
		if (viewport.z < 0)
		{
			Vector2 offset = new Vector2(0.5f - viewport.x, 0.5f - viewport.y);
			float larger = Mathf.Max(Mathf.Abs(offset.x), Mathf.Abs(offset.y));
			offset = larger > 0 ? offset * (0.5f / larger) : new Vector2(0, -0.5f);
			viewport.x = 0.5f + offset.x;
			viewport.y = 0.5f + offset.y;
		}
		return new Vector3(Mathf.Clamp01(viewport.x), Mathf.Clamp01(viewport.y), 0);
	}

	/// <summary>
	/// In front of the camera and inside the view.
	/// </summary>
	public static bool IsInViewport(Vector3 position)
	{
		Vector3 viewport = Camera.main.WorldToViewportPoint(position);
		return viewport.z > 0 && viewport.x >= 0 && viewport.x <= 1 && viewport.y >= 0 && viewport.y <= 1;
	}
}
