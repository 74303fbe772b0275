using UnityEngine;

public static class ComponentExtensions
{
	/// <summary>
	/// The first T on this object or the nearest of its parents, active or not; null when none has one.
	/// </summary>
	public static T GetComponentInParents<T>(this GameObject go) where T : Component
	{
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T found = t.GetComponent<T>();
			if (found != null) return found;
		}
		return null;
	}

	public static T GetComponentInParents<T>(this Component component) where T : Component
	{
		return component.gameObject.GetComponentInParents<T>();
	}
}
