using UnityEngine;

/// <summary>
/// One component of type T: instance finds it in the scene, or makes a GameObject for it, so
/// callers never check for null.
/// </summary>
public class SingletonBehaviour<T> : MonoBehaviour where T : SingletonBehaviour<T>
{
	private static T s_instance;

	public static T instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = FindObjectOfType(typeof(T)) as T;
			}
			if (s_instance == null)
			{
				s_instance = new GameObject(typeof(T).Name).AddComponent<T>();
			}
			return s_instance;
		}
	}

	protected virtual void Awake()
	{
		if (s_instance == null)
		{
			s_instance = (T)this;
		}
		OnSingletonAwake();
	}

	/// <summary>
	/// Runs in Awake once instance is known; subclasses set themselves up here.
	/// </summary>
	protected virtual void OnSingletonAwake()
	{
	}

	protected virtual void OnDestroy()
	{
		if (s_instance == this)
		{
			s_instance = null;
		}
	}
}
