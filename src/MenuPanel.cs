using UnityEngine;

/// <summary>
/// A menu panel whose iTweenAnimation parts play in when shown and out when hidden.
/// </summary>
public class MenuPanel : MonoBehaviour {

	public void ShowPanel(){
		gameObject.SetActive(true);
		PlayAnimations();
	}

	public float HidePanel(){
		return HidePanel(false);
	}

	/// <summary>
	/// Animated, the parts play out and the seconds that takes are returned; otherwise the panel
	/// hides at once and 0 is returned.
	/// </summary>
	public float HidePanel(bool animate){
		if(!animate){
			gameObject.SetActive(false);
			return 0;
		}
		float animTime = 0;
		foreach(iTweenAnimation part in GetComponentsInChildren<iTweenAnimation>()){
			animTime = Mathf.Max(animTime, part.time + part.delay);
		}
		ReverseAnimations();
		return animTime;
	}

	// Also sent by iTweenAnimation when a part finishes, so one panel can follow another.
	public void PlayAnimations(){
		foreach(iTweenAnimation part in GetComponentsInChildren<iTweenAnimation>()){
			part.StartAnimation();
		}
	}

	public void ReverseAnimations(){
		foreach(iTweenAnimation part in GetComponentsInChildren<iTweenAnimation>()){
			part.ReverseAnimation();
		}
	}
}
