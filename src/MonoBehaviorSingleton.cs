using UnityEngine;

/// <summary>
/// One component of type T for the whole run. Instance returns the one that woke first, else one
/// found in the scene, else a new GameObject named after T carrying it; a created one is kept
/// across scenes with DontDestroyOnLoad, while one found in a scene lives and dies with it.
/// </summary>
public class MonoBehaviorSingleton<T> : SafeMonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T Instance
	{
		get
		{
			// A destroyed instance compares equal to null, so it is replaced.
			if (instance == null)
			{
				instance = FindObjectOfType<T>();
				if (instance == null)
				{
					GameObject gameObject = new GameObject(typeof(T).Name);
					DontDestroyOnLoad(gameObject);
					instance = gameObject.AddComponent<T>();
				}
			}
			return instance;
		}
	}

	public virtual void Awake()
	{
		if (instance == null)
		{
			instance = this as T;
		}
	}
}
