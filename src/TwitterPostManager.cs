using UnityEngine;

/// <summary>
/// Survives scene loads; posts the score through a tweet link.
/// </summary>
public class TwitterPostManager : Singleton<TwitterPostManager> {

	void Awake(){
		DontDestroyOnLoad(transform.gameObject);
	}

	public void PostScoreToTwitter(){
		string text = "I scored " + GameManager.score.ToString("#,##0") + " points saving the drones.";
		Application.OpenURL("https://twitter.com/intent/tweet?text=" + System.Uri.EscapeDataString(text));
	}
}
