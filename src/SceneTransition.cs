using UnityEngine;

/// <summary>
/// Sits in a loaded scene. When SceneManager sends OnBeginOutro it tells every listener through the
/// "BeginOutro" event.
/// </summary>
public class SceneTransition : MonoBehaviour
{
	void OnBeginOutro()
	{
		Messenger.Broadcast("BeginOutro", MessengerMode.DONT_REQUIRE_LISTENER);
	}
}
