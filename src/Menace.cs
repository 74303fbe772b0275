/*
 * Records the object's position while it is threatening; BeginCatch and EndCatch messages pause
 * and resume this, so lastThreateningPosition keeps the spot where a catch began.
 */
using UnityEngine;

public class Menace : MonoBehaviour
{
	public bool threatening { get { return m_threatening; } }
	public Vector3 lastThreateningPosition { get { return m_lastThreateningPosition; } }
	
	private Vector3 m_lastThreateningPosition;
	private bool m_threatening = true;
	
	void Start()
	{
		m_lastThreateningPosition = transform.position;
	}
	
	void Update()
	{
		if (m_threatening)
		{
			m_lastThreateningPosition = transform.position;
		}
	}

	void BeginCatch()
	{
		m_threatening = false;
	}
	
	void EndCatch()
	{
		m_threatening = true;
	}
}
