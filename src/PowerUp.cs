/*
 * Bobs the object 2 units up and back every 2 seconds and removes it when a Player-tagged collider
 * enters its trigger.
 */
using UnityEngine;

public class PowerUp : MonoBehaviour {
	
	void Start () {
		iTween.MoveBy(this.gameObject, iTween.Hash("amount", new Vector3(0, 2, 0), "time", 2f, "looptype", iTween.LoopType.pingPong));
	}
	
	void OnTriggerEnter(Collider collider) {
		if(collider.gameObject.tag == "Player") {
			Destroy(this.gameObject);
		}
	}
}
