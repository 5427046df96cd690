/*
 * Awake publishes the Inspector-assigned camera through the static menuCamera field.
 */
using UnityEngine;

public class MenuManager : MonoBehaviour {

	public Camera menuCameraInstance;
	public static Camera menuCamera;

	void Awake () {
		menuCamera = menuCameraInstance;
	}
}
