using UnityEngine;

public class EnemyAnimation : MonoBehaviour {
	
	public AnimationClip run;
	
	// Use this for initialization
	void Start () {
		// Makes run the default clip and plays it; needs an Animation component on this object.
		animation.clip = run;
		animation.Play();
	}
}
