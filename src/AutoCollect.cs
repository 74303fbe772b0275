using UnityEngine;

/// <summary>
/// Flies a stud to the player and collects it there: one stud for the level's StudCounter,
/// "OnAutoCollect" for the sound, and the stud is gone.
/// </summary>
public class AutoCollect : MonoBehaviour
{
	public float speed = 20f;
	public float reach = 0.5f;

	private Transform m_player;

	private void Awake()
	{
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		if (player)
		{
			m_player = player.transform;
		}
	}

	private void Update()
	{
		if (!m_player)
		{
			return;
		}
		transform.position = Vector3.MoveTowards(transform.position, m_player.position, speed * Time.deltaTime);
		if (Vector3.Distance(transform.position, m_player.position) <= reach)
		{
			StudCounter counter = FindObjectOfType(typeof(StudCounter)) as StudCounter;
			if (counter)
			{
				counter.AddStuds(1);
			}
			Messenger<Collectable>.Broadcast("OnAutoCollect", GetComponent<Collectable>(), MessengerMode.DONT_REQUIRE_LISTENER);
			Destroy(gameObject);
		}
	}
}
