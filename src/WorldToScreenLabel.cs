/*
 * Keeps a UI label over a world object each frame by projecting the object to screen pixels and
 * rescaling the result to UI units.
 */
using UnityEngine;

public class WorldToScreenLabel : MonoBehaviour {

	public GameObject worldObject;

	void Update () {
		Vector3 labelPosition = Camera.mainCamera.WorldToScreenPoint(worldObject.transform.position);
		
		float aspect = (float)Screen.width/Screen.height;
		// Maps pixels to a space 1536 units tall, centred on the screen, with width scaled by the
		// aspect; on a 2048×1536 screen, pixel (1536, 384) becomes (512, −384).
		labelPosition.x = (labelPosition.x/Screen.width - 0.5f)*(1536f*aspect);
		labelPosition.y = (labelPosition.y/Screen.height - 0.5f)*1536f;
		labelPosition.z = 0;
		
		
		this.transform.localPosition =  labelPosition;
	}
}
