using UnityEngine;

public class DummyFollow : MonoBehaviour {

	public Transform target;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		transform.position = target.position;
		// Copies only the heading, dropping pitch and roll.
		transform.rotation = Quaternion.Euler(0, target.eulerAngles.y, 0);
	}
}
