// Stand-in for NGUI's TweenPosition: moves its object's local position between from and to over duration seconds.
using UnityEngine;

public class TweenPosition : MonoBehaviour
{
	public Vector3 from;
	public Vector3 to;
	public float duration = 1f;

	private float m_factor;
	private float m_direction = 1f;

	/// <summary>Plays toward to (forward) or back toward from; the tween disables itself when it gets there.</summary>
	public void Play(bool forward)
	{
		m_direction = forward ? 1f : -1f;
		enabled = true;
	}

	private void Update()
	{
		m_factor = Mathf.Clamp01(m_factor + m_direction * Time.deltaTime / duration);
		transform.localPosition = Vector3.Lerp(from, to, m_factor);
		if (m_factor == (m_direction > 0f ? 1f : 0f)) enabled = false;
	}
}
