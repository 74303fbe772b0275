using System.Collections;

/// <summary>
/// The thief raid's controller: it counts the thieves announced ("CreateEnemy") and those caught
/// ("CatchEnemy"), and wins the level once every thief is caught.
/// </summary>
public class ThiefRaidGameController : MinigameController
{
	private int m_thieves;
	private int m_caught;

	public override JobType type
	{
		get { return JobType.Raid; }
	}

	protected override void Awake()
	{
		Messenger.AddListener("CreateEnemy", OnCreateEnemy);
		Messenger.AddListener("CatchEnemy", OnCatchEnemy);
		base.Awake();
	}

	protected override void OnDestroy()
	{
		Messenger.RemoveListener("CreateEnemy", OnCreateEnemy);
		Messenger.RemoveListener("CatchEnemy", OnCatchEnemy);
		base.OnDestroy();
	}

	private void OnCreateEnemy()
	{
		m_thieves++;
	}

	private void OnCatchEnemy()
	{
		m_caught++;
		if (m_caught == m_thieves)
		{
			StartCoroutine(CompleteLevel());
		}
	}

	/// <summary>A frame after the last catch, so that thief's catch sequence still runs.</summary>
	private IEnumerator CompleteLevel()
	{
		yield return null;
		Messenger<bool>.Broadcast("CompleteLevel", true, MessengerMode.DONT_REQUIRE_LISTENER);
	}

	protected override void Teardown()
	{
	}

	protected override void CalculateScore(Scoring scoring, GameTimer timer, bool win)
	{
	}

	protected override void CalculateStuds(StudCounter counter, GameTimer timer, bool win)
	{
	}
}
