using UnityEngine;

/// <summary>
/// The loading screen: a title naming the job being loaded (or the scene being left), the progress
/// bar and a status line.
/// </summary>
public class UILoading : MonoBehaviour
{
	public UILabel title;
	public UILabel status;
	public LoadingProgress progress;

	public void SetLoading(JobType job)
	{
		title.text = job.ToString();
	}

	public void SetLoading(string previousLevel)
	{
		title.text = previousLevel;
	}

	public void SetProgress(float value)
	{
		progress.SetProgress(value);
	}

	public void SetStatus(string text)
	{
		status.text = text;
	}
}
