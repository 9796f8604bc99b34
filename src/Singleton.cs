using UnityEngine;

/// <summary>
/// Base of the scene controllers: Instance is the scene's active T, found once and cached, and
/// found again once the cached one has been destroyed.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {

	private static T _instance;

	public static T Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<T>();
			}
			return _instance;
		}
	}
}
