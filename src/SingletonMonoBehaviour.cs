using UnityEngine;

/// <summary>
/// Instance is the scene's T. It is looked up again once the one it held has been destroyed, for
/// example by a scene load.
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<T>();
			}
			return instance;
		}
	}
}
