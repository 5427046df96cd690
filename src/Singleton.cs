/*
 * Gives each type T its own static Instance, found in the scene on first access and cached; if
 * none exists it logs an error and returns null.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
	
	protected static T instance;
	
	public static T Instance {
		get {
			if(instance == null) {
				instance = (T) FindObjectOfType(typeof(T));
				
				if (instance == null) {
					Debug.LogError("An instance of " + typeof(T) + " is needed in the scene, but there is none.");
				}
			}
			return instance;
		}
	}
}
