/*
 * Loads a first scene holding the licence initialiser and a listener for its answers, then steps
 * frames while the store id setting changes, to check when a licence check runs and what it
 * reports.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LicenceTests : GameTest
{
	/// <summary>Stands beside InitZirconia on its object and hears the licence library's answers.</summary>
	private class Answers : MonoBehaviour
	{
		public readonly List<string> heard = new List<string>();

		void OnZirconiaCallback(string status) { heard.Add(status); }
	}

	private Answers FirstScene()
	{
		Answers answers = null;
		LoadScene("Preloader", () =>
		{
			GameObject init = new GameObject("Zirconia");
			init.AddComponent<InitZirconia>();
			answers = init.AddComponent<Answers>();
		});
		return answers;
	}

	[Fact]
	public void TheSamsungBuildChecksItsLicenceOnceAndHearsTheAnswer()
	{
		Setting("clientAppStoreId", "");
		Answers answers = FirstScene();
		Host.RunFrames(10);
		Assert.Empty(answers.heard);
		// An empty store id leaves the check waiting: nothing is heard and the host never goes
		// idle.
		Assert.False(Host.idle);

		Setting("clientAppStoreId", "Samsung");
		Host.RunFrames(10);
		Assert.Equal(new[] { Zirconia.EZIRCONIA_NOT_PURCHASED.ToString() }, answers.heard);
		Assert.True(Host.idle);

		Setting("clientAppStoreId", "GooglePlay");
		answers = FirstScene();
		Host.RunFrames(10);
		Assert.Empty(answers.heard);
	}
}
