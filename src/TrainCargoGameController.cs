using UnityEngine;

/// <summary>
/// The train minigame's cargo: Sucess counts the loads delivered.
/// </summary>
public class TrainCargoGameController : MonoBehaviour
{
	public int Sucess;
}
