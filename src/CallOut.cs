/*
 * Data holder for one queued callout: its text, sound clip and volume.
 */
using UnityEngine;

public class CallOut : MonoBehaviour {

	public AudioClip callOutSFX;
	public string callOutText;
	public float volume;

}
