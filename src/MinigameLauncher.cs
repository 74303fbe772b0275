using System;

/// <summary>
/// Knows the difficulty a job is played at and the vehicle parts a won minigame rewards.
/// </summary>
public class MinigameLauncher : SingletonBehaviour<MinigameLauncher>
{
	/// <summary>
	/// Parts a win rewards at the normal difficulty (0) and at the hard one (1).
	/// </summary>
	public int normalReward = 1;
	public int hardReward = 2;

	/// <summary>
	/// The difficulty the user plays the job at (User's current difficulty), -1 when it is not the
	/// job being played.
	/// </summary>
	public int GetDifficultyLevel(JobType type)
	{
		if (User.instance.CurrentJobType != type)
		{
			return -1;
		}
		return User.instance.GetCurrentDifficutly();
	}

	/// <summary>
	/// The parts a win of the job (a JobType name) rewards: the hard reward when it was played at
	/// the hard difficulty, else the normal one. Every level of a job rewards the same.
	/// </summary>
	public int GetMinigameReward(string job, string level)
	{
		int difficulty = GetDifficultyLevel((JobType)Enum.Parse(typeof(JobType), job));
		return difficulty == 1 ? hardReward : normalReward;
	}
}
