using UnityEngine;

// The component of its type in the current scene; made on a new GameObject on first asking.
public class MonoInstance<T> : MonoBehaviour where T : MonoBehaviour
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
				}
			}
			return instance;
		}
	}

	/// <summary>
	/// The latest component to wake replaces any cached one, and nothing is kept across scene
	/// loads.
	/// </summary>
	protected virtual void Awake()
	{
		instance = this as T;
	}
}
