using UnityEngine;

/// <summary>
/// A minigame's clock: the seconds remaining. It counts down to zero between "StartTimer" and
/// "StopTimer". It also runs the countdown before play: "StartCountdown" with its seconds is
/// answered by "CompleteCountdown" once they have passed.
/// </summary>
public class GameTimer : MonoBehaviour
{
	public float remaining;
	private bool m_running;

	private void Awake()
	{
		Messenger.AddListener("StartTimer", OnStartTimer);
		Messenger.AddListener("StopTimer", OnStopTimer);
		Messenger<float>.AddListener("StartCountdown", OnStartCountdown);
	}

	private void OnDestroy()
	{
		Messenger.RemoveListener("StartTimer", OnStartTimer);
		Messenger.RemoveListener("StopTimer", OnStopTimer);
		Messenger<float>.RemoveListener("StartCountdown", OnStartCountdown);
	}

	private void OnStartTimer()
	{
		m_running = true;
	}

	private void OnStopTimer()
	{
		m_running = false;
	}

	private void OnStartCountdown(float seconds)
	{
		Invoke("CompleteCountdown", seconds);
	}

	private void CompleteCountdown()
	{
		Messenger.Broadcast("CompleteCountdown");
	}

	private void Update()
	{
		if (m_running)
		{
			remaining = Mathf.Max(0f, remaining - Time.deltaTime);
		}
	}
}
