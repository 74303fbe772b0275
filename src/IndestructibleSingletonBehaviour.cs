using UnityEngine;

/// <summary>
/// A singleton kept across scene loads. A second copy, such as the one in a reloaded scene,
/// destroys itself and sets isSelfDestructing so its subclass skips its own set-up.
/// </summary>
public class IndestructibleSingletonBehaviour<T> : SingletonBehaviour<T> where T : IndestructibleSingletonBehaviour<T>
{
	protected bool isSelfDestructing { get; private set; }

	protected override void OnSingletonAwake()
	{
		if (instance != this)
		{
			isSelfDestructing = true;
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
	}
}
