using UnityEngine;

/// <summary>
/// A pop on a widget: Play blows it up to scale times its size and shrinks it back over duration.
/// </summary>
public class UIScale : MonoBehaviour
{
	public float scale = 1.5f;
	public float duration = 0.3f;

	private Vector3 m_baseScale;
	private float m_time;

	private void Awake()
	{
		m_baseScale = transform.localScale;
		m_time = duration;
	}

	public void Play()
	{
		m_time = 0f;
	}

	private void Update()
	{
		if (m_time < duration)
		{
			m_time += Time.deltaTime;
			transform.localScale = m_baseScale * Mathf.Lerp(scale, 1f, m_time / duration);
		}
	}
}
