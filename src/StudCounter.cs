using UnityEngine;

/// <summary>
/// The studs won in the level so far; MinigameController pays them into the save at the end.
/// </summary>
public class StudCounter : MonoBehaviour
{
	public int studs;

	public void AddStuds(int amount)
	{
		studs += amount;
	}
}
