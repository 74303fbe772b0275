using UnityEngine;

/// <summary>
/// The garage's camera. A mobile zoom moves and turns it to the view it is given, at the zoom's
/// speed (the share of the way covered each second); ending the zoom takes it back the same way to
/// where it stood when the zoom began.
/// </summary>
public class GarageCamera : MonoBehaviour
{
	private bool m_zoomed;
	private Vector3 m_homePosition;
	private Quaternion m_homeRotation;

	private Vector3 m_fromPosition;
	private Quaternion m_fromRotation;
	private Vector3 m_toPosition;
	private Quaternion m_toRotation;
	private float m_speed;
	private float m_progress = 1f;

	public void EnableMobileZoom(Quaternion rotation, Vector3 position, float speed)
	{
		if (!m_zoomed)
		{
			m_homePosition = transform.position;
			m_homeRotation = transform.rotation;
			m_zoomed = true;
		}
		m_speed = speed;
		MoveTo(position, rotation);
	}

	public void DisableMobileZoom()
	{
		if (!m_zoomed) return;

		m_zoomed = false;
		MoveTo(m_homePosition, m_homeRotation);
	}

	private void MoveTo(Vector3 position, Quaternion rotation)
	{
		m_fromPosition = transform.position;
		m_fromRotation = transform.rotation;
		m_toPosition = position;
		m_toRotation = rotation;
		m_progress = 0f;
	}

	private void Update()
	{
		if (m_progress >= 1f) return;

		m_progress = Mathf.Clamp01(m_progress + m_speed * Time.deltaTime);
		transform.position = Vector3.Lerp(m_fromPosition, m_toPosition, m_progress);
		transform.rotation = Quaternion.Lerp(m_fromRotation, m_toRotation, m_progress);
	}
}
