using System.Collections;
using UnityEngine;

/// <summary>
/// The base of every minigame's controller. It starts the intro ("BeginIntro"; the intro's end,
/// "CompleteIntro", comes from the scene), and when "CompleteLevel" arrives with the result it
/// tears the level down, has the subclass score it into the scene's Scoring and StudCounter, pays
/// the counted studs into the player's save, begins the outro and reports "CompleteMinigame" with
/// the job and the result.
/// </summary>
public abstract class MinigameController : MonoBehaviour
{
	/// <summary>
	/// The job this minigame belongs to; other scripts read it to pick their controls and art.
	/// </summary>
	public abstract JobType type { get; }

	protected virtual void Awake()
	{
		Messenger<bool>.AddListener("CompleteLevel", OnCompleteLevel);
	}

	protected virtual void OnDestroy()
	{
		Messenger<bool>.RemoveListener("CompleteLevel", OnCompleteLevel);
	}

	/// <summary>
	/// The intro begins a frame after Start, once the scene a subclass loads in Awake is in. A
	/// subclass with a Start of its own skips the intro.
	/// </summary>
	private IEnumerator Start()
	{
		yield return null;
		Messenger.Broadcast("BeginIntro", MessengerMode.DONT_REQUIRE_LISTENER);
	}

	/// <summary>
	/// Stops play before the result is scored.
	/// </summary>
	protected abstract void Teardown();

	protected abstract void CalculateScore(Scoring scoring, GameTimer timer, bool win);

	protected abstract void CalculateStuds(StudCounter counter, GameTimer timer, bool win);

	private void OnCompleteLevel(bool win)
	{
		Teardown();

		Scoring scoring = FindObjectOfType(typeof(Scoring)) as Scoring;
		StudCounter counter = FindObjectOfType(typeof(StudCounter)) as StudCounter;
		GameTimer timer = FindObjectOfType(typeof(GameTimer)) as GameTimer;
		CalculateScore(scoring, timer, win);
		CalculateStuds(counter, timer, win);

		// Every stud of the level, those found during play included, is paid in once, here.
		User user = SingletonBehaviour<User>.instance;
		user.EarnStuds(counter.studs);
		user.Save();

		Messenger.Broadcast("BeginOutro", MessengerMode.DONT_REQUIRE_LISTENER);
		Messenger<JobType, bool>.Broadcast("CompleteMinigame", type, win, MessengerMode.DONT_REQUIRE_LISTENER);
	}
}
