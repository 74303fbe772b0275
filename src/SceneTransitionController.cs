using UnityEngine;

/// <summary>
/// The loading screen's transition. SceneManager starts it and keeps it through the load; it ends
/// itself when the new scene begins its outro.
/// </summary>
public class SceneTransitionController : MonoBehaviour
{
	public bool reverse;

	void Awake()
	{
		Messenger.AddListener("BeginOutro", OnBeginOutro);
	}

	void OnDestroy()
	{
		Messenger.RemoveListener("BeginOutro", OnBeginOutro);
	}

	public void StartLoading(bool reverse)
	{
		this.reverse = reverse;
	}

	void OnBeginOutro()
	{
		Destroy(gameObject);
	}
}
