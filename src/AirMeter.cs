using UnityEngine;

/// <summary>
/// The submarine's air. Once started it drains every second it isn't stopped; each
/// "AIR_COLLECTED" gives some back, up to the full tank. When it runs out it stops and
/// broadcasts "AIR_EMPTY".
/// </summary>
public class AirMeter : MonoBehaviour
{
	public float maxAir = 1000f;
	public float airPerSecond = 10f;
	public float airPerCollect = 250f;
	public bool started;
	public bool stop;

	private float m_air;

	public float AirRemaining
	{
		get { return m_air; }
	}

	private void Awake()
	{
		m_air = maxAir;
		Messenger.AddListener(TreasureHunterEvents.EVENT_AIR_COLLECTED, OnAirCollected);
	}

	private void OnDestroy()
	{
		Messenger.RemoveListener(TreasureHunterEvents.EVENT_AIR_COLLECTED, OnAirCollected);
	}

	private void OnAirCollected()
	{
		m_air = Mathf.Min(maxAir, m_air + airPerCollect);
	}

	private void Update()
	{
		if (!started || stop)
		{
			return;
		}
		m_air = Mathf.Max(0f, m_air - airPerSecond * Time.deltaTime);
		if (m_air == 0f)
		{
			started = false;
			Messenger.Broadcast(TreasureHunterEvents.EVENT_AIR_EMPTY, MessengerMode.DONT_REQUIRE_LISTENER);
		}
	}
}
