/// <summary>
/// The swamp minigame's controller; the swamp's scripts read its job.
/// </summary>
public class SwampGameController : MinigameController
{
	public override JobType type
	{
		get { return JobType.Swamp; }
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
