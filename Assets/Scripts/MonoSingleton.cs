using UnityEngine;

// The one component of its type: the scene's, or one made on a new GameObject on first asking and kept across scene changes.
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<T>();
				if (instance == null)
				{
					instance = new GameObject(typeof(T).Name).AddComponent<T>();
					// Only the made-on-demand component is kept across scenes; one found in the
					// scene stays bound to that scene.
					DontDestroyOnLoad(instance.gameObject);
				}
			}
			return instance;
		}
	}
}
