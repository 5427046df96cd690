using UnityEngine;

/// <summary>
/// Waits timerMax frames in LoaderScene, then loads sceneToLoad.
/// </summary>
public class Loader : MonoBehaviour {

	public static string sceneToLoad;
	public static int timerMax;

	private int timer;

	void Update () {
		timer++;
		if(timer >= timerMax){
			Application.LoadLevel(sceneToLoad);
		}
	}
}
