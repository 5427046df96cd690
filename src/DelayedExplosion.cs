/*
 * Counts fixed steps, and on exactly the step equal to delay plays this object's particle system,
 * hides the optional model and starts the optional fader's fade-out.
 */
using UnityEngine;

public class DelayedExplosion : MonoBehaviour {

	public int delay;
	int timer;

	public GameObject model;
	public FadeInGame fader;

	void Start () {
	
	}
	
	void FixedUpdate () {
		timer++;
		// The equality check fires once. A delay of 0 or below never fires, because the count
		// reaches 1 first.
		if(timer == delay){
			this.gameObject.particleSystem.Play();
			if(model){
				model.SetActive(false);
			}
			if(fader){
				fader.FadeOutNoDelay();
			}
		}
	}
}
