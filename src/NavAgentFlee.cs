using UnityEngine;

/// <summary>
/// A thief's flight: while the scene's Menace is within fleeDistance, the thief runs straight away
/// from where it last threatened. Movement stops on "OnSetMovementEnabled" false.
/// </summary>
public class NavAgentFlee : MonoBehaviour
{
	public float speed = 5f;
	public float fleeDistance = 20f;

	private Menace m_menace;

	void Start()
	{
		m_menace = FindObjectOfType(typeof(Menace)) as Menace;
	}

	void Update()
	{
		if (m_menace == null) return;
		Vector3 away = transform.position - m_menace.lastThreateningPosition;
		away.y = 0;
		if (away == Vector3.zero || away.magnitude > fleeDistance) return;
		transform.forward = away.normalized;
		transform.position += transform.forward * speed * Time.deltaTime;
	}

	void OnSetMovementEnabled(bool b)
	{
		enabled = b;
	}
}
