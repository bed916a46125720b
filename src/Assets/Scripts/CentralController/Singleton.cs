using UnityEngine;

// A MonoBehaviour with one instance: made on first use, on its own object kept across scene loads.
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T Instance
	{
		get
		{
			// Unity's == also reports a destroyed component as null, so a destroyed instance gets
			// rebuilt here.
			if (instance == null)
			{
				GameObject holder = new GameObject(typeof(T).Name);
				DontDestroyOnLoad(holder);
				instance = holder.AddComponent<T>();
			}
			return instance;
		}
	}
}
