using UnityEngine;

/// <summary>
/// A minigame's clock: the seconds remaining. It counts down to zero between "StartTimer" and
/// "StopTimer".
/// </summary>
public class GameTimer : MonoBehaviour
{
	public float remaining;
	private bool m_running;

	private void Awake()
	{
		Messenger.AddListener("StartTimer", OnStartTimer);
		Messenger.AddListener("StopTimer", OnStopTimer);
	}

	private void OnDestroy()
	{
		Messenger.RemoveListener("StartTimer", OnStartTimer);
		Messenger.RemoveListener("StopTimer", OnStopTimer);
	}

	private void OnStartTimer()
	{
		m_running = true;
	}

	private void OnStopTimer()
	{
		m_running = false;
	}

	private void Update()
	{
		if (m_running)
		{
			remaining = Mathf.Max(0f, remaining - Time.deltaTime);
		}
	}
}
