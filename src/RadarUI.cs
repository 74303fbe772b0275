using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The radar: the chests still to be found.
/// </summary>
public class RadarUI : MonoBehaviour
{
	private List<Transform> m_treasures = new List<Transform>();

	public List<Transform> treasures
	{
		get { return m_treasures; }
	}

	public void InitTreasures(Transform[] treasures)
	{
		m_treasures = new List<Transform>(treasures);
	}

	public void UpdateTreasures(Transform found)
	{
		m_treasures.Remove(found);
	}
}
