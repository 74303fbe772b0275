using UnityEngine;

/// <summary>
/// The level's score: each AddScore adds its points, under a name such as "Treasure", to the total.
/// </summary>
public class Scoring : MonoBehaviour
{
	public int score;

	public void AddScore(string name, int points)
	{
		score += points;
	}
}
