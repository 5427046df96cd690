/*
 * Holds the map indicator's health fill and attack marker sprites, which Harvester drives.
 */
using UnityEngine;

public class HarvesterIndicator : MonoBehaviour {
	public UIFilledSprite health;
	public UISprite attackInProgress;
}
