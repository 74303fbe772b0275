using UnityEngine;

/// <summary>
/// A track made of the Arcs on its children, in their order; Runners move along it.
/// </summary>
public class ArcTrack : MonoBehaviour
{
	public int arcCount { get { return transform.childCount; } }

	public Arc GetArc(int index)
	{
		return transform.GetChild(index).GetComponent<Arc>();
	}

	/// <summary>
	/// The length of every arc together.
	/// </summary>
	public float length
	{
		get { return GetDistance(arcCount, 0f); }
	}

	/// <summary>
	/// The distance along the track from its start to the point current into arc index.
	/// </summary>
	public float GetDistance(int index, float current)
	{
		float distance = current;
		for (int i = 0; i < index; i++)
		{
			distance += GetArc(i).length;
		}
		return distance;
	}
}
