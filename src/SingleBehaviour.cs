using UnityEngine;

// The one T in the scene, made on a new GameObject when there is none.
public class SingleBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;

	public static T instance {
		get {
			// A destroyed instance, one from a scene that is gone, counts as none.
			if (!_instance) {
				_instance = (T) FindObjectOfType(typeof(T));
				if (!_instance)
					_instance = new GameObject(typeof(T).Name).AddComponent<T>();
			}
			return _instance;
		}
	}
}
