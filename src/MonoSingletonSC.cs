/*
 * Instance returns the cached component, else the first found in the scene, else one added to a
 * new object named after T.
 */
using UnityEngine;

public class MonoSingletonSC<T> : MonoBehaviour where T : MonoSingletonSC<T> {

	private static T instance;

	public static T Instance
	{
		get
		{
			if(instance == null)
			{
				instance = FindObjectOfType(typeof(T)) as T;

				if(instance == null)
				{
					instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
			}

			return instance;
		}
	}
}
