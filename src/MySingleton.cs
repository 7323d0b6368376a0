using UnityEngine;

/// <summary>
/// The scene's one T, looked up the first time it is asked for.
/// </summary>
public class MySingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;

	public static T Instance
	{
		get
		{
			if (_instance == null)
				_instance = (T)FindObjectOfType(typeof(T));
			return _instance;
		}
	}
}
