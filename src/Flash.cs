using UnityEngine;

/// <summary>
/// A full-screen flash: Close brings its alpha up to 1 over the given seconds, Open takes it back to 0.
/// </summary>
public class Flash : MonoBehaviour
{
	public float alpha;

	private float m_target;
	private float m_speed;

	public void Close(float time)
	{
		Fade(1f, time);
	}

	public void Open(float time)
	{
		Fade(0f, time);
	}

	private void Fade(float target, float time)
	{
		m_target = target;
		m_speed = time > 0f ? 1f / time : float.MaxValue;
	}

	private void Update()
	{
		alpha = Mathf.MoveTowards(alpha, m_target, m_speed * Time.deltaTime);
	}
}
