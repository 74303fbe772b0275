using UnityEngine;

/// <summary>
/// A runner along a track. Each frame it goes on at its Movement's maxSpeed: trackDistance is how
/// far it has come, index the arc it is on and current how far into it; it stands offset to the
/// side of the track's centre line (the level audio reads it) and stops at the track's end. Without
/// a track it stays where it is.
/// </summary>
public class Runner : MonoBehaviour
{
	public ArcTrack track;
	public float offset;
	public float trackDistance;
	public int index;
	public float current;
	public bool endOfTrack;

	private Movement m_movement;

	void Start()
	{
		m_movement = GetComponent<Movement>();
	}

	void Update()
	{
		if (track == null || endOfTrack)
		{
			return;
		}

		float length = track.length;
		trackDistance = Mathf.Min(trackDistance + m_movement.maxSpeed * Time.deltaTime, length);
		endOfTrack = trackDistance >= length;

		index = 0;
		current = trackDistance;
		while (index < track.arcCount - 1 && current > track.GetArc(index).length)
		{
			current -= track.GetArc(index).length;
			index++;
		}

		Transform arc = track.GetArc(index).transform;
		transform.position = arc.TransformPoint(new Vector3(offset, 0f, current));
		transform.rotation = arc.rotation;
	}
}
